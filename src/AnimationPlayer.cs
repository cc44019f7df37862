/*
 * Shows animatic frames built from atlas images. Start indexes every atlas entry whose name begins
 * with prefixes[0] or prefixes[1] by the number after the prefix. ChangedFrame hides both target
 * renderers, then fills up to two quads through AtlasRenderer.UpdateMesh from the entries keyed
 * frame+1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AnimationPlayer : MonoBehaviour 
{
	public AtlasRenderer atlasRenderer;

	public string[] prefixes;
	public MeshFilter[] targets;
	public Renderer[] targetRenderers;


	private Dictionary<int, InfoPair> jackFrameDictionary = new Dictionary<int, InfoPair>();
	private Dictionary<int, InfoPair> axeLightingDictionary = new Dictionary<int, InfoPair>();

	private struct InfoPair
	{
		public AtlasInfo atlas;
		public AtlasValue value;
		public InfoPair(AtlasInfo atlas, AtlasValue value)
		{
			this.atlas = atlas;
			this.value = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
		foreach(AtlasInfo a in atlasRenderer.atlases)
		{
			foreach(AtlasValue v in a.map)
			{
				if(v.name.StartsWith(prefixes[0]))
				{
					// int.Parse throws if the rest of the name isn't a number, and Add throws on a
					// repeated number. For example, with prefixes[0] set to "J", the entry "J12"
					// is stored under key 12.
					jackFrameDictionary.Add(int.Parse(v.name.Substring(prefixes[0].Length)), new InfoPair(a, v));
				}
				else if(v.name.StartsWith(prefixes[1]))
				{
					axeLightingDictionary.Add(int.Parse(v.name.Substring(prefixes[1].Length)), new InfoPair(a, v));
					
				}
			}
		}
	}
	
	private void ChangedFrame(int frame)
	{
		if(targetRenderers[0].enabled)targetRenderers[0].enabled = false;
		if(targetRenderers[1].enabled)targetRenderers[1].enabled = false;



		// Counts the quads filled so far. When only the second dictionary has the frame, its image
		// goes into targets[0]. Frame 11 reads key 12.
		int meshToFill = 0;//mesh to fill
		
		if(jackFrameDictionary.ContainsKey(frame +1))//+1 bc frames are the one number off in the mesh dictionary
		{	
			MeshFilter target = targets[meshToFill++];
			target.transform.localPosition = Vector3.zero;
			Mesh mesh = target.mesh;
			//make sure the filter has a mesh
			if(!mesh)
			{
				mesh = new Mesh();
				target.mesh = mesh;
			}
			InfoPair pair = jackFrameDictionary[frame+1];
			atlasRenderer.UpdateMesh(pair.value, pair.atlas, ref mesh, target.renderer.material);
			target.renderer.enabled = true;

		}
		
		if(axeLightingDictionary.ContainsKey(frame+1))
		{
			MeshFilter target = targets[meshToFill++];
			// Offsets this quad one unit along -z from the first quad's zero position.
			target.transform.localPosition = Vector3.back;

			Mesh mesh = target.mesh;
			//make sure the filter has a mesh
			if(!mesh)
			{
				mesh = new Mesh();
				target.mesh = mesh;
			}
			InfoPair pair = axeLightingDictionary[frame+1];
			atlasRenderer.UpdateMesh(pair.value, pair.atlas, ref mesh, target.renderer.material);
			target.renderer.enabled = true;
		}
	}
}
