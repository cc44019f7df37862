using UnityEngine;

namespace Host
{
	/// <summary>Shapes that scene builders share: bare objects, a camera, blank planes, texts and tk2d buttons.</summary>
	static class SceneKit
	{
		public static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		public static T Add<T>(string name, Transform parent, float x, float y, float z = 0) where T : Component
		{
			return Obj(name, parent, x, y, z).AddComponent<T>();
		}

		/// <summary>The main camera: orthographic, 150 units high, looking down +z from z -100, drawing every layer.</summary>
		public static Camera MainCamera()
		{
			GameObject go = Obj("Main Camera", null, 0, 0, -100);
			go.tag = "MainCamera";
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 75;
			cam.cullingMask = -1;
			return cam;
		}

		/// <summary>A renderer with a blank material of its own.</summary>
		public static Renderer Plane(string name, Transform parent, float x, float y, float z = 0)
		{
			Renderer r = Add<MeshRenderer>(name, parent, x, y, z);
			r.material = Asset<Material>("Blank/" + name);
			return r;
		}

		public static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text)
		{
			GameObject go = Obj(name, parent, x, y);
			go.AddComponent<MeshRenderer>();
			tk2dTextMesh t = go.AddComponent<tk2dTextMesh>();
			t.text = text;
			return t;
		}

		public static TextMesh UnityText(string name, Transform parent, float x, float y, string text)
		{
			GameObject go = Obj(name, parent, x, y);
			go.AddComponent<MeshRenderer>();
			TextMesh t = go.AddComponent<TextMesh>();
			t.text = text;
			return t;
		}

		public static tk2dSprite Sprite(string name, Transform parent, float x, float y, float z = 0)
		{
			GameObject go = Obj(name, parent, x, y, z);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<tk2dSprite>();
		}

		/// <summary>A sprite with a box collider and a tk2dButton that sends ButtonHit(message) to target on menu page menuIndex.</summary>
		public static tk2dButton Button(string name, Transform parent, float x, float y, GameObject target, string message, int menuIndex, float w = 24, float h = 12)
		{
			GameObject go = Sprite(name, parent, x, y).gameObject;
			go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
			tk2dButton b = go.AddComponent<tk2dButton>();
			b.targetObject = target;
			b.messageName = message;
			b.validMenuIndex = menuIndex;
			return b;
		}

		/// <summary>A placeholder asset (texture, clip, material) named after its path.</summary>
		public static T Asset<T>(string path) where T : Object
		{
			return (T)Resources.Load(path, typeof(T));
		}
	}
}
