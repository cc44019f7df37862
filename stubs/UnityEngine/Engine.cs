// Stand-in for the Unity engine's player loop (engine not available here): scenes, prefabs, frames, object lifetimes, coroutines and input, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every Frame advances real and scaled time by exactly this step, whatever the wall clock
		/// does, while Unity's frame time follows the measured length of each frame.
		/// </summary>
		const double FrameStep = 1.0 / 60.0;
		const double Epsilon = 1e-6;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, Type> assetTypes = new Dictionary<string, Type>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
		static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
		static int deferring, buildingAssets;
		static bool quitSent;
		static string prefsFile;

		public static TextWriter Log { get; set; } = Console.Out;
		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string DataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		/// <summary>The PlayerPrefs file; setting it reads the prefs from it on their next use.</summary>
		public static string PrefsFile { get { return prefsFile; } set { prefsFile = value; PlayerPrefs.Reload(); } }
		public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static bool QuitRequested { get; internal set; }

		public static void SetScreen(int w, int h) { Screen.w = w; Screen.h = h; }

		/// <summary>Mouse state from the coming frame on (it stays until set again).</summary>
		public static void SetMouse(Vector3 position, bool held) { Input.nextMouse = position; Input.nextHeld = held; }
		/// <summary>Touches of the coming frame only; the first one also moves and holds the mouse.</summary>
		public static void SetTouches(params Touch[] touches) { Input.nextTouches = touches; }
		/// <summary>The key is down in the coming frame and up in the one after.</summary>
		public static void PressKey(KeyCode key) { Input.nextKeys.Add(key); }

		/// <summary>Scenes are numbered in the order they are first registered (OnLevelWasLoaded's argument).</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		/// <summary>The builder runs on the first Resources.Load of the path; what it creates is an asset.</summary>
		public static void RegisterPrefab(string resourcesPath, Func<GameObject> build)
		{
			prefabBuilders[resourcesPath] = build;
			prefabs.Remove(resourcesPath);
		}

		/// <summary>Declares an art asset (an AudioClip, a Texture...) that the game loads by path without naming its type.</summary>
		public static void RegisterAsset(string resourcesPath, Type type) { assetTypes[resourcesPath] = type; }

		/// <summary>Destroys every object (sending OnDisable/OnDestroy), forgets built prefabs and loaded assets, and resets time and input.</summary>
		public static void Reset()
		{
			// Again while OnDisable/OnDestroy of the ones going create others, so that none outlives the reset.
			for (int n = -1; n != objects.Count; )
			{
				n = objects.Count;
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.tr.parent == null) DestroyNow(go);
			}
			objects.Clear(); pending.Clear(); coroutines.Clear(); toDestroy.Clear(); delayed.Clear(); loads.Clear();
			prefabs.Clear(); Resources.cache.Clear();
			deferring = buildingAssets = 0;
			Time.now = Time.fixedNow = Time.real = Time.levelLoaded = 0; Time.frameDelta = 0f;
			Time.scale = 1f; Time.fixedStep = 0.02f; Time.inFixedStep = false; Time.frameCount = 0;
			Input.Reset(); Physics.Reset(); Random.Reset();
			Application.levelName = "";
			QuitRequested = quitSent = false;
		}

		/// <summary>Loads a scene at once, as the first scene of a run is loaded (no OnLevelWasLoaded).</summary>
		public static void LoadScene(string name) { DoLoad(name, false, false, null); }

		/// <summary>One frame of 1/60 s real time.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.real += FrameStep;
			Time.frameDelta = (float)(FrameStep * Time.scale);
			Time.now += Time.frameDelta;
			Input.NextFrame();

			StartPass();
			// This catch-up loop has no cap, unlike Unity, where Time.maximumDeltaTime limits how
			// much time one frame's fixed steps may cover; with the default 0.02 s step and a
			// scale of 1, six frames (0.1 s) run five FixedUpdates, and one frame in six runs
			// none.
			while (Time.fixedStep > 0f && Time.fixedNow + Time.fixedStep <= Time.now + Epsilon)
			{
				Time.fixedNow += Time.fixedStep;
				Time.inFixedStep = true;
				try
				{
					Pass("FixedUpdate");
					try { Physics.Simulate(Time.fixedStep); } catch (Exception e) { LogException(e); }
				}
				finally { Time.inFixedStep = false; }
			}
			if (Time.fixedStep <= 0f) Time.fixedNow = Time.now;

			StartPass();
			Pass("Update");
			Resume(false);
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed || (c is Behaviour b && !b.isEnabled) || !go.activeInHierarchy) continue;
					try { c.OnEngineFrame(); } catch (Exception e) { LogException(e); }
				}
			}
			Pass("LateUpdate");
			// Each script's OnGUI is called once per frame here, while Unity calls it for every
			// GUI event, with at least a layout and a repaint pass in each frame.
			Pass("OnGUI");
			Resume(true);
			EndOfFrame();
		}

		// ---- objects and components ----

		internal static List<GameObject> SceneObjects() { return objects; }

		internal static void Register(GameObject go)
		{
			if (buildingAssets > 0) go.isAsset = true;
			else objects.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.destroyed) return null;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(r.type) == null) AddComponent(go, r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			return c;
		}

		static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			if (c is Transform t) { go.tr = t; return; }
			if (go.isAsset) return;
			if (deferring > 0) { pending.Add(c); return; }
			if (go.activeInHierarchy) Wake(c);
		}

		// Awake, then OnEnable if enabled; components created while building or copying wait for Flush.
		static void Wake(Component c)
		{
			c.awoken = true;
			Messages.Send(c, "Awake", null);
			if (!c.destroyed && c.go.activeInHierarchy && IsEnabled(c)) Messages.Send(c, "OnEnable", null);
		}

		static void Flush()
		{
			if (deferring > 0) return;
			Component[] list = pending.ToArray();
			pending.Clear();
			foreach (Component c in list)
				if (!c.destroyed && !c.awoken && !c.go.isAsset && c.go.activeInHierarchy) Wake(c);
		}

		static bool IsEnabled(Component c) { return !(c is Behaviour b) || b.isEnabled; }

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.isEnabled == value) return;
			b.isEnabled = value;
			if (b.awoken && !b.destroyed && !b.go.isAsset && b.go.activeInHierarchy) Messages.Send(b, value ? "OnEnable" : "OnDisable", null);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.selfActive == value || go.destroyed) return;
			bool was = go.activeInHierarchy;
			go.selfActive = value;
			if (go.isAsset || was == go.activeInHierarchy) return;
			if (value) Activate(go); else Deactivate(go);
		}

		// The object has become active in the hierarchy: wake what has not woken, enable the rest.
		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (!c.awoken) { if (deferring == 0) Wake(c); }
				else if (IsEnabled(c)) Messages.Send(c, "OnEnable", null);
			}
			foreach (Transform child in go.tr.children.ToArray())
				if (child.go.selfActive && go.activeInHierarchy) Activate(child.go);
		}

		// The object is no longer active in the hierarchy: OnDisable, and its coroutines stop.
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && !c.destroyed && IsEnabled(c)) Messages.Send(c, "OnDisable", null);
				if (c is MonoBehaviour mb) StopCoroutines(mb, null);
			}
			foreach (Transform child in go.tr.children.ToArray())
				if (child.go.selfActive) Deactivate(child.go);
		}

		internal static void SetParent(Transform child, Transform parent)
		{
			if (ReferenceEquals(child.parentT, parent)) return;
			for (Transform p = parent; p != null; p = p.parentT)
				if (ReferenceEquals(p, child)) { Debug.LogError("Can't make '" + child.name + "' a child of itself."); return; }
			GameObject go = child.go;
			bool was = go.activeInHierarchy;
			Vector3 position = child.position, scale = child.lossyScale;
			Quaternion rotation = child.rotation;
			if (child.parentT != null) child.parentT.children.Remove(child);
			child.parentT = parent;
			if (parent != null) parent.children.Add(child);
			child.position = position;
			child.rotation = rotation;
			Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
			child.localScl = new Vector3(Transform.Div(scale.x, ps.x), Transform.Div(scale.y, ps.y), Transform.Div(scale.z, ps.z));
			if (go.isAsset || was == go.activeInHierarchy) return;
			if (was) Deactivate(go); else Activate(go);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay > 0f) delayed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
			else toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (!go.isAsset && go.activeInHierarchy) Deactivate(go);
				List<GameObject> tree = new List<GameObject>();
				Subtree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c.awoken && !g.isAsset) Messages.Send(c, "OnDestroy", null);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components)
					{
						c.destroyed = true;
						if (c is MonoBehaviour mb) StopCoroutines(mb, null);
					}
				}
				if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				GameObject g = c.go;
				if (c.awoken && !g.isAsset && g.activeInHierarchy && IsEnabled(c)) Messages.Send(c, "OnDisable", null);
				if (c.awoken && !g.isAsset) Messages.Send(c, "OnDestroy", null);
				if (c is MonoBehaviour mb) StopCoroutines(mb, null);
				g.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void Subtree(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.tr.children) Subtree(child.go, into);
		}

		// ---- the frame's passes ----

		static void StartPass()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Behaviour b) || !b.awoken || b.started || !b.isEnabled || b.destroyed || !go.activeInHierarchy) continue;
					b.started = true;
					object result;
					Messages.Invoke(b, "Start", null, out result);
					if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine, null);
				}
			}
		}

		// A script message to every started, enabled MonoBehaviour of the active objects.
		static void Pass(string message)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.started && mb.isEnabled && !mb.destroyed && go.activeInHierarchy)
					{
						if (message == "OnGUI") GUILayout.Begin();
						Messages.Send(mb, message, null);
					}
			}
		}

		static void Broadcast(string message, object arg)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c.awoken && !c.destroyed) Messages.Send(c, message, arg);
			}
		}

		static void EndOfFrame()
		{
			for (int i = 0; i < delayed.Count; i++)
				if (Time.now + Epsilon >= delayed[i].Value) { toDestroy.Add(delayed[i].Key); delayed.RemoveAt(i--); }
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			objects.RemoveAll(o => o.destroyed);
			coroutines.RemoveAll(c => c.done);

			var batchLoads = loads.ToArray();
			loads.Clear();
			foreach (var l in batchLoads) DoLoad(l.name, l.additive, true, l.op);

			if (QuitRequested && !quitSent)
			{
				quitSent = true;
				Broadcast("OnApplicationQuit", null);
			}
		}

		// ---- scenes and prefabs ----

		internal static void QueueLoad(string name, bool additive, AsyncOperation op) { loads.Add((name, additive, op)); }

		static void DoLoad(string name, bool additive, bool notify, AsyncOperation op)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.tr.parentT == null && !go.keepOnLoad) DestroyNow(go);
				objects.RemoveAll(o => o.destroyed);
				Application.levelName = name;
				Time.levelLoaded = Time.now;
			}
			Log.WriteLine("Loaded scene " + name);
			deferring++;
			try { build(); }
			finally { deferring--; }
			Flush();
			if (!additive && notify) Broadcast("OnLevelWasLoaded", sceneOrder.IndexOf(name));
			if (op != null) op.done = true;
		}

		internal static GameObject Prefab(string path)
		{
			GameObject go;
			if (prefabs.TryGetValue(path, out go) && go != null) return go;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			buildingAssets++; deferring++;
			try { go = build(); }
			finally { buildingAssets--; deferring--; }
			Flush();
			prefabs[path] = go;
			return go;
		}

		/// <summary>Deep copy of an object tree (Awake only once the whole copy exists), or of a single asset.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				Cloner.CopyFields(original, copy, map, true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject root;
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			deferring++;
			try
			{
				root = CopyTree(src, null, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs) Cloner.CopyFields(p.Key, p.Value, map, false);
				root.name = src.name + "(Clone)";
				root.tr.localPos = position ?? src.tr.position;
				root.tr.localRot = position.HasValue ? rotation : src.tr.rotation;
			}
			finally { deferring--; }
			Flush();
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go.selfActive = src.selfActive;
			map[src] = go; map[src.tr] = go.tr;
			go.tr.localPos = src.tr.localPos; go.tr.localRot = src.tr.localRot; go.tr.localScl = src.tr.localScl;
			if (parent != null) { go.tr.parentT = parent; parent.children.Add(go.tr); }
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				Attach(go, copy);
			}
			foreach (Transform child in src.tr.children.ToArray()) CopyTree(child.go, go.tr, map, pairs);
			return go;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || owner.go.isAsset || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, methodName);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, owner) && (methodName == null || co.methodName == methodName)) co.done = true;
		}

		// Runs the routine to its next yield and notes what it waits for.
		static void Step(Coroutine co)
		{
			if (co.done || co.stepping) return;
			bool more;
			co.stepping = true;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			finally { co.stepping = false; }
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				foreach (Coroutine w in co.waiters.ToArray())
					if (!w.done && w.wait == Coroutine.Wait.Routine) Step(w);
				return;
			}
			object y = co.routine.Current;
			co.frame = Time.frameCount;
			co.wait = Coroutine.Wait.NextFrame;
			if (y is WaitForSeconds w4s) { co.wait = Coroutine.Wait.Seconds; co.until = (Time.inFixedStep ? Time.fixedNow : Time.now) + w4s.seconds; }
			else if (y is WaitForEndOfFrame) co.wait = Coroutine.Wait.EndOfFrame;
			else if (y is AsyncOperation op && !op.done) { co.wait = Coroutine.Wait.Load; co.load = op; }
			else if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested, null);
			if (y is Coroutine child && !child.done) { co.wait = Coroutine.Wait.Routine; child.waiters.Add(co); }
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.stepping) continue;
				if (co.owner.destroyed) { co.done = true; continue; }
				bool ready = endOfFrame ? co.wait == Coroutine.Wait.EndOfFrame
					: co.frame < Time.frameCount && (co.wait == Coroutine.Wait.NextFrame
						|| (co.wait == Coroutine.Wait.Seconds && Time.now + Epsilon >= co.until)
						|| (co.wait == Coroutine.Wait.Load && co.load.done));
				if (ready) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void LogException(Exception e) { Log.WriteLine("Exception: " + e); }
	}
}
