/*
 * Describes texture atlases as named UV and vertex rectangles, and builds one textured quad from
 * an entry. Awake loads nine atlas textures, taking the small folder on slower iOS devices.
 * UpdateMesh rebuilds a mesh from an entry and sets the given material's texture to that entry's
 * atlas.
 */
using UnityEngine;

public class AtlasInfo : ScriptableObject
{
	public Texture2D atlas;
	public AtlasValue[] map;
}


[System.Serializable]
public class AtlasValue
{
	public string name;
	public Rect uv;
	public Rect vert;
}




public class AtlasRenderer : MonoBehaviour 
{
	public AtlasInfo[] atlases;

	private Mesh mesh;
	public Material material;
	[System.NonSerialized]
	private Material[] materials;

	private void Awake()
	{
		UpdateAtlasesForPlatform();
	}

	//call from the game init manager because we dont want the texture loaded until we enter the game - animations - lowend iPad issues
	public void UpdateAtlasesForPlatform()
	{
		if(Utilities.IsiOSSlower)
		{
			// Requires atlases to hold at least nine entries, because indexes 0 to 8 are filled.
			for(int i = 0; i < 9; ++i)
			{
				atlases[i].atlas = Resources.Load("AnimaticAtlases/small/atlas"+i.ToString(), typeof(Texture2D)) as Texture2D;
			}
		}
		else
		{
			for(int i = 0; i < 9; ++i)
			{
				atlases[i].atlas = Resources.Load("AnimaticAtlases/atlas"+i.ToString(), typeof(Texture2D)) as Texture2D;
			}
		}
	}
	
	private int Find( AtlasInfo atlas )
	{
		return System.Array.IndexOf(atlases, atlas);
	}

	public void UpdateMesh( AtlasValue image, AtlasInfo info, ref Mesh mesh, Material mat )
	{
		if( !mesh )
			mesh = new Mesh();
		else
			mesh.Clear();

		Vector3[] vertices 		= new Vector3[4];
		Vector2[] uv 			= new Vector2[4];
		int[] triangles 		= new int[3 * 2];

		Rect pos = image.vert;
		Rect tex = image.uv;
		
		// Corners run (0,0), (0,1), (1,1), (1,0), and triangles 0-1-2 and 0-2-3 split the quad
		// along a diagonal. UVs use the same corner order, so each vertex gets its matching
		// texture corner.
		vertices[0] = Position(pos, 0, 0);
		vertices[1] = Position(pos, 0, 1);
		vertices[2] = Position(pos, 1, 1);
		vertices[3] = Position(pos, 1, 0);
		
		uv[0]= Position(tex, 0, 0);
		uv[1] = Position(tex, 0, 1);
		uv[2] = Position(tex, 1, 1);
		uv[3] = Position(tex, 1, 0);		

        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;

        triangles[3] = 0;
        triangles[4] = 2;
        triangles[5] = 3;	

		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		// Find returns -1 when info is not in atlases.
		int index = Find(info);
		mat.mainTexture = atlases[index].atlas;						
	}

	private Vector2 Position(Rect r, float x, float y)
	{
		return new Vector2(Mathf.Lerp(r.xMin,r.xMax,x), Mathf.Lerp(r.yMin,r.yMax,y));
	}
}
