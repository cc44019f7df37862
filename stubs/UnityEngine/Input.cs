// Stand-in for UnityEngine's Input, KeyCode, Touch and TouchPhase (engine not available here): the state the host sets for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, RightShift = 303, LeftShift = 304 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Vector3 nextMouse, mouse;
		internal static bool nextHeld, held, wasHeld;
		internal static Touch[] nextTouches, current = new Touch[0];
		internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

		/// <summary>A key pressed by the host is down (and held) in the frame it is pressed and up in the next.</summary>
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static bool multiTouchEnabled { get; set; } = true;

		// Moves the host's input into the frame that starts; the first touch also drives the mouse, as on a device.
		internal static void NextFrame()
		{
			current = nextTouches ?? new Touch[0];
			nextTouches = null;
			if (current.Length > 0)
			{
				nextMouse = current[0].position;
				nextHeld = current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
			}
			wasHeld = held; held = nextHeld; mouse = nextMouse;
			released = keys; keys = nextKeys; nextKeys = new HashSet<KeyCode>();
		}

		internal static void Reset()
		{
			nextMouse = mouse = Vector3.zero; nextHeld = held = wasHeld = false;
			nextTouches = null; current = new Touch[0];
			nextKeys.Clear(); keys.Clear(); released.Clear();
			multiTouchEnabled = true;
		}
	}
}
