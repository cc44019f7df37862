using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// One run of the game: sets up the engine stand-in for a device, loads a first scene and carries out
	/// the host's commands one line at a time. The console program and the tests both go through it.
	/// </summary>
	public class HostSession
	{
		const int FramesPerSecond = 60;

		// The game's "__Internal" calls (the app's native iOS plug-in) go to its stand-in built next to the host.
		static HostSession() => NativeLibrary.SetDllImportResolver(typeof(iPhoneUtilities).Assembly, (name, assembly, path) =>
			name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libios_plugin.so")) : IntPtr.Zero);

		// The game's Platform names → the engine's platform and screen size the game's Platforms class reads back.
		static readonly Dictionary<string, (RuntimePlatform platform, int width, int height)> Devices =
			new Dictionary<string, (RuntimePlatform, int, int)>(StringComparer.OrdinalIgnoreCase)
		{
			{ "iPhone", (RuntimePlatform.IPhonePlayer, 480, 320) },
			{ "iPhoneRetina", (RuntimePlatform.IPhonePlayer, 960, 640) },
			{ "iPhone5", (RuntimePlatform.IPhonePlayer, 1136, 640) },
			{ "iPad", (RuntimePlatform.IPhonePlayer, 1024, 768) },
			{ "iPadRetina", (RuntimePlatform.IPhonePlayer, 2048, 1536) },
			{ "Android", (RuntimePlatform.Android, 1280, 800) },
			{ "BB10", (RuntimePlatform.BB10Player, 1280, 768) },
			{ "Standalone", (RuntimePlatform.WindowsPlayer, 1024, 768) },
		};

		public TextWriter Output { get; }
		public string PrefsFile { get; }
		/// <summary>True after `quit`, Application.Quit or the end of input.</summary>
		public bool Stopped { get; private set; }

		readonly (RuntimePlatform platform, int width, int height) device;
		readonly bool touchDevice;

		public HostSession(TextWriter output, string prefsFile, string platform = "Standalone")
		{
			if (!Devices.TryGetValue(platform, out device))
				throw new ArgumentException("unknown platform " + platform + " (one of: " + string.Join(", ", Devices.Keys) + ")");
			Output = output;
			PrefsFile = Path.GetFullPath(prefsFile);
			touchDevice = device.platform != RuntimePlatform.WindowsPlayer;
		}

		/// <summary>Starts the engine afresh on this session's device and loads the first scene, as pressing Play does.</summary>
		public void Start(string scene = "LoaderScreen")
		{
			Engine.Reset();
			// Pressing Play reloads the scripts, so a run starts without the last run's statics: the session
			// state, GoalManager's flag that tearing the last run down has set, and the menu page in force.
			GlobalStorage.ClearSingleton();
			tk2dButton.currentMenuIndex = 0;
			typeof(GoalManager).GetField("isDestroyed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			Engine.Log = Output;
			Engine.PrefsFile = PrefsFile;
			Engine.Platform = device.platform;
			Engine.SetScreen(device.width, device.height);
			LoaderScreenScene.Register();
			LogoSceneScene.Register();
			TitleScreenScene.Register();
			LoaderIntermediateScene.Register();
			HomeBaseScene.Register();
			Storyboard1Scene.Register();
			Storyboard2Scene.Register();
			Storyboard3Scene.Register();
			Storyboard4Scene.Register();
			Storyboard5Scene.Register();
			AnimalSkeeballScene.Register();
			BonusSceneScene.Register();
			ApparitionTestScene.Register();
			StraightShotTestScene.Register();
			SpecialRunnerScene.Register();
			ThankYouScreenScene.Register();
			GameSceneScene.Register();
			BossPrefabs.Register();
			IntroAnimationScene.Register();
			Stopped = false;
			Engine.LoadScene(scene);
		}

		/// <summary>Runs commands until the end of input or a quit; an exception is printed and the next line runs.</summary>
		public void RunAll(TextReader input)
		{
			string line;
			while (!Stopped && (line = input.ReadLine()) != null)
			{
				try { Run(line); }
				catch (Exception e) { Output.WriteLine("Exception: " + e); }
			}
			Stopped = true;
			Output.Flush();
		}

		/// <summary>Carries out one command line.</summary>
		public void Run(string line)
		{
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || Stopped)
				return;
			switch (a[0])
			{
				case "wait": Frames((int)Math.Round(Number(a, 1) * FramesPerSecond)); break;
				case "frames": Frames((int)Number(a, 1)); break;
				case "press": Press(string.Join(" ", a, 1, a.Length - 1)); break;
				case "tap": Tap(new Vector2(Number(a, 1), Number(a, 2))); break;
				case "swipe":
				case "flick":
					Swipe(new Vector2(Number(a, 1), Number(a, 2)), new Vector2(Number(a, 3), Number(a, 4)), a.Length > 5 ? Number(a, 5) : 0.2f, a[0] == "flick");
					break;
				case "key": Key(a); break;
				case "look": Look(); break;
				case "prefs": Prefs(); break;
				case "quit": Stopped = true; break;
				default: Output.WriteLine("unknown command " + a[0] + " (wait, frames, press, tap, swipe, flick, key, look, prefs, quit)"); break;
			}
			Output.Flush();
		}

		static float Number(string[] a, int i)
		{
			if (i >= a.Length)
				throw new ArgumentException(a[0] + ": missing argument " + i);
			return float.Parse(a[i], CultureInfo.InvariantCulture);
		}

		/// <summary>Runs n frames of 1/60 s; stops early when the game quits.</summary>
		public void Frames(int n)
		{
			for (int i = 0; i < n && !Stopped; i++)
			{
				Engine.Frame();
				if (Engine.QuitRequested)
				{
					Output.WriteLine("Application.Quit");
					Stopped = true;
				}
			}
		}

		// A click on the button (tk2d) or control (NGUI) of the active object named name drawn on screen, then one frame.
		void Press(string name)
		{
			List<Camera> cameras = new List<Camera>(Camera.allCameras);
			foreach (tk2dButton b in Object.FindObjectsOfType(typeof(tk2dButton)))
			{
				if (b.gameObject.name == name && b.gameObject.activeInHierarchy && b.enabled && OnScreen(b.gameObject, cameras))
				{
					b.Click();
					Frames(1);
					return;
				}
			}
			GameObject go = GameObject.Find(name);
			if (go == null || !OnScreen(go, cameras))
			{
				Output.WriteLine("no control " + name + " on screen");
				return;
			}
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Frames(1);
		}

		// Mouse (and on a touch device one finger) down at a point for a frame, then up.
		void Tap(Vector2 p)
		{
			Pointer(p, true, TouchPhase.Began);
			Frames(1);
			Pointer(p, false, TouchPhase.Ended);
			Frames(1);
		}

		// Mouse held down from p1 to p2 over the given time, one step a frame, then released at p2: a frame later at rest,
		// or on a flick with the last step, while still moving.
		void Swipe(Vector2 p1, Vector2 p2, float seconds, bool flick)
		{
			int n = Math.Max(1, (int)Math.Round(seconds * FramesPerSecond));
			Pointer(p1, true, TouchPhase.Began);
			Frames(1);
			for (int i = 1; i <= (flick ? n - 1 : n); i++)
			{
				float f = (float)i / n;
				Vector2 p = new Vector2(p1.x + (p2.x - p1.x) * f, p1.y + (p2.y - p1.y) * f);
				Pointer(p, true, TouchPhase.Moved);
				Frames(1);
			}
			Pointer(p2, false, TouchPhase.Ended);
			Frames(1);
		}

		// On a touch device the engine also reports the first touch as the mouse.
		void Pointer(Vector2 p, bool held, TouchPhase phase)
		{
			if (touchDevice)
				Engine.SetTouches(new Touch { fingerId = 0, position = p, phase = phase });
			else
				Engine.SetMouse(new Vector3(p.x, p.y, 0), held);
		}

		// A key down for one frame and up the next.
		void Key(string[] a)
		{
			KeyCode key;
			if (a.Length < 2 || !Enum.TryParse(a[1], true, out key))
			{
				Output.WriteLine("key: unknown key " + (a.Length < 2 ? "" : a[1]));
				return;
			}
			Engine.PressKey(key);
			Frames(2);
		}

		// The active objects of the loaded scenes as a tree, with texts and the screen position of each drawn renderer.
		void Look()
		{
			Output.WriteLine("look: " + Application.loadedLevelName + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
			List<Camera> cameras = new List<Camera>(Camera.allCameras);
			foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
				if (t.parent == null)
					Tree(t, 0, cameras);
		}

		void Tree(Transform t, int depth, List<Camera> cameras)
		{
			Output.WriteLine(new string(' ', 2 * depth) + Describe(t.gameObject, cameras));
			// Runs of alike childless siblings (a pool of audio sources) print as one line with a count.
			string run = null;
			int count = 0;
			for (int i = 0; i < t.childCount; i++)
			{
				Transform c = t.GetChild(i);
				if (!c.gameObject.activeSelf)
					continue;
				string d = c.childCount == 0 ? Describe(c.gameObject, cameras) : null;
				if (d != null && d == run)
				{
					count++;
					continue;
				}
				Flush(run, count, depth + 1);
				run = d;
				count = 1;
				if (d == null)
					Tree(c, depth + 1, cameras);
			}
			Flush(run, count, depth + 1);
		}

		void Flush(string line, int count, int depth)
		{
			if (line != null)
				Output.WriteLine(new string(' ', 2 * depth) + line + (count > 1 ? " x" + count : ""));
		}

		static string Describe(GameObject go, List<Camera> cameras)
		{
			string s = go.name;
			tk2dTextMesh tk = go.GetComponent<tk2dTextMesh>();
			TextMesh tm = go.GetComponent<TextMesh>();
			UILabel ui = go.GetComponent<UILabel>();
			string text = tk != null ? tk.text : tm != null ? tm.text : ui != null ? ui.text : null;
			if (text != null)
				s += " \"" + text.Replace("\n", "\\n") + "\"";
			Renderer r = go.GetComponent<Renderer>();
			Vector3? p = r != null && r.enabled ? ScreenPoint(go, cameras) : null;
			if (p != null)
				s += string.Format(CultureInfo.InvariantCulture, " @({0:0},{1:0})", p.Value.x, p.Value.y);
			return s;
		}

		// The object's position in screen pixels through the first camera that draws its layer; null when none does.
		static Vector3? ScreenPoint(GameObject go, List<Camera> cameras)
		{
			Camera cam = cameras.Find(c => (c.cullingMask & (1 << go.layer)) != 0);
			return cam != null ? cam.WorldToScreenPoint(go.transform.position) : (Vector3?)null;
		}

		// Whether the object lies within the screen; one without a renderer (an NGUI control here) has no place to check.
		static bool OnScreen(GameObject go, List<Camera> cameras)
		{
			Vector3? p = ScreenPoint(go, cameras);
			return go.GetComponent<Renderer>() == null || p != null && new Rect(0, 0, Screen.width, Screen.height).Contains(p.Value);
		}

		// The saved PlayerPrefs, one "key = value" a line, from the file the stand-in writes through on every change.
		void Prefs()
		{
			Output.WriteLine("prefs: " + PrefsFile);
			if (File.Exists(PrefsFile))
				foreach (string l in File.ReadAllLines(PrefsFile))
				{
					string[] p = l.Split('\t');
					if (p.Length == 3)
						Output.WriteLine("  " + p[1] + " = " + p[2]);
				}
		}
	}
}
