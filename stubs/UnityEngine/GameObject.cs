// Stand-in for UnityEngine's GameObject and SendMessageOptions (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool isAsset, keepOnLoad, selfActive = true;
		string objectTag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.Register(this);
			tr = (Transform)Engine.AddComponent(this, typeof(Transform));
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is taken as a tag here, while Unity gives an error for a tag that is not
		/// defined in its tag list.
		/// </summary>
		public string tag { get { return objectTag; } set { objectTag = value; } }
		/// <summary>
		/// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and gives an
		/// error for other values.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { Engine.SetActive(this, value); }

		internal GameObject Root() { Transform t = tr; while (t.parent != null) t = t.parent; return t.gameObject; }

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		// Depth first from this object; objects inactive in the hierarchy are skipped unless asked for.
		internal void Collect<T>(List<T> into, bool includeInactive, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (c is T t) { into.Add(t); if (firstOnly) return; }
			for (int i = 0; i < tr.childCount; i++)
			{
				tr.GetChild(i).gameObject.Collect(into, includeInactive, firstOnly);
				if (firstOnly && into.Count > 0) return;
			}
		}
		public T GetComponentInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found, false, true);
			return found.Count > 0 ? found[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive, false);
			return found.ToArray();
		}

		/// <summary>Calls the method on every component of this (active) object; a receiver without parameters is called too.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Send(methodName, value, options, false);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, options, false); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Send(methodName, value, options, true);
		}

		void Send(string methodName, object value, SendMessageOptions options, bool toChildren)
		{
			bool received = false;
			List<GameObject> targets = new List<GameObject>();
			if (toChildren) Collect(targets, this); else targets.Add(this);
			foreach (GameObject go in targets)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed) received |= Messages.Send(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		static void Collect(List<GameObject> into, GameObject go)
		{
			into.Add(go);
			for (int i = 0; i < go.tr.childCount; i++) Collect(into, go.tr.GetChild(i).gameObject);
		}

		/// <summary>The first active object with this name; "a/b" matches by path, a leading "/" asks for a root.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			bool fromRoot = path.Length > 1 && path[0] == "";
			int first = fromRoot ? 1 : 0;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || go.destroyed) continue;
				Transform t = go.tr;
				int i = path.Length - 1;
				while (i >= first && t != null && t.name == path[i]) { t = t.parent; i--; }
				if (i < first && (!fromRoot || t == null)) return go;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Light light { get { return GetComponent<Light>(); } }
	}
}
