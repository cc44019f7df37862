// Stand-in for 2D Toolkit's sprites, text meshes and (menu-indexed) buttons; nothing is drawn.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
}

public class tk2dSpriteAnimationFrame
{
	public int spriteId;
}

public class tk2dSpriteAnimationClip
{
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips = { new tk2dSpriteAnimationClip() };
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;

	/// <summary>Index of the named sprite in the collection; 0 (the first sprite) when the name is not there.</summary>
	public int GetSpriteIdByName(string name)
	{
		if (Collection != null)
			for (int i = 0; i < Collection.spriteDefinitions.Length; i++)
				if (Collection.spriteDefinitions[i] != null && Collection.spriteDefinitions[i].name == name) return i;
		return 0;
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		if (Collection == null || spriteId < 0 || spriteId >= Collection.spriteDefinitions.Length) return null;
		return Collection.spriteDefinitions[spriteId];
	}
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimation anim = new tk2dSpriteAnimation();

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData collection, int newSpriteId)
	{
		Collection = collection;
		spriteId = newSpriteId;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	public bool useGradient;
	public Vector3 scale = Vector3.one;

	// The mesh would be rebuilt from text, colours and scale here; there is no mesh to rebuild.
	public void Commit() { }

	// The font is made for its camera at scale 1, so pixel-perfect keeps only the sign of each axis.
	public void MakePixelPerfect()
	{
		scale = new Vector3(scale.x < 0f ? -1f : 1f, scale.y < 0f ? -1f : 1f, scale.z < 0f ? -1f : 1f);
	}
}

public class tk2dButton : MonoBehaviour
{
	/// <summary>Only buttons whose validMenuIndex equals this answer clicks.</summary>
	public static int currentMenuIndex;
	public int validMenuIndex = 1;
	public Camera viewCamera;
	public GameObject targetObject;
	public string messageName = "";

	bool pressed;

	void Update()
	{
		if (Input.GetMouseButtonDown(0)) pressed = UnderMouse();
		if (Input.GetMouseButtonUp(0))
		{
			bool hit = pressed && UnderMouse();
			pressed = false;
			if (hit) Click();
		}
	}

	// The mouse ray through the view camera (or the main camera) passes through this button's collider.
	bool UnderMouse()
	{
		Camera cam = viewCamera != null ? viewCamera : Camera.main;
		Collider own = GetComponent<Collider>();
		if (cam == null || own == null) return false;
		foreach (RaycastHit h in Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), Mathf.Infinity))
			if (h.collider == own) return true;
		return false;
	}

	/// <summary>A completed click: sends ButtonHit(messageName) to targetObject while enabled and on the current menu.</summary>
	public void Click()
	{
		if (!enabled || validMenuIndex != currentMenuIndex || targetObject == null) return;
		targetObject.SendMessage("ButtonHit", messageName, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Drops a press in progress, so a release no longer completes it.</summary>
	public void ForceReset()
	{
		pressed = false;
	}
}
