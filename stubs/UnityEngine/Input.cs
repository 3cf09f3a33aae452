// Stand-in of the Unity engine (not Unity's code): Input, set by the host each frame (keys, mouse,
// touches, acceleration, axes), and the mouse messages sent to the GUI texture or collider under
// the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		PageUp = 280, PageDown = 281, LeftShift = 304
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

	public struct Touch
	{
		private TouchPhase m_phase;
		private Vector2 m_position, m_deltaPosition;

		/// <summary>A touch for the host to hand to Input.</summary>
		public Touch(Vector2 position, TouchPhase phase, Vector2 deltaPosition)
		{
			m_position = position;
			m_phase = phase;
			m_deltaPosition = deltaPosition;
		}

		public TouchPhase phase { get { return m_phase; } }
		public Vector2 position { get { return m_position; } }
		public Vector2 deltaPosition { get { return m_deltaPosition; } }
	}

	public struct AccelerationEvent
	{
		internal Vector3 m_acceleration;

		public Vector3 acceleration { get { return m_acceleration; } }
	}

	public class Input
	{
		private static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), released = new HashSet<string>();
		private static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static GameObject hover, pressedOn;

		/// <summary>Host settings: the touches of this frame (cleared after it) and the tilt.</summary>
		public static Touch[] touches { get; set; } = new Touch[0];
		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }

		internal static void Reset()
		{
			held.Clear();
			pressed.Clear();
			released.Clear();
			axes.Clear();
			for (int i = 0; i < 3; i++) buttons[i] = buttonsDown[i] = buttonsUp[i] = false;
			touches = new Touch[0];
			acceleration = Vector3.zero;
			mousePosition = Vector3.zero;
			hover = pressedOn = null;
		}

		internal static void EndFrame()
		{
			pressed.Clear();
			released.Clear();
			for (int i = 0; i < 3; i++) buttonsDown[i] = buttonsUp[i] = false;
			touches = new Touch[0];
		}

		private static string Name(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.Escape: return "escape";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.RightArrow: return "right";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.PageUp: return "page up";
				case KeyCode.PageDown: return "page down";
				case KeyCode.LeftShift: return "left shift";
			}
			return key.ToString().ToLowerInvariant();
		}

		/// <summary>Host: the key goes down in the coming frame and stays held.</summary>
		public static void KeyDown(string name) { held.Add(name); pressed.Add(name); }
		public static void KeyDown(KeyCode key) { KeyDown(Name(key)); }

		/// <summary>Host: the key comes up in the coming frame.</summary>
		public static void KeyUp(string name) { held.Remove(name); released.Add(name); }
		public static void KeyUp(KeyCode key) { KeyUp(Name(key)); }

		/// <summary>Host: the key goes down and up in the coming frame.</summary>
		public static void Tap(string name) { pressed.Add(name); released.Add(name); }
		public static void Tap(KeyCode key) { Tap(Name(key)); }

		/// <summary>Host: a mouse button goes down (or up) in the coming frame, at the given position.</summary>
		public static void MouseButton(int button, bool down, Vector3 position)
		{
			mousePosition = position;
			buttons[button] = down;
			if (down) buttonsDown[button] = true;
			else buttonsUp[button] = true;
		}

		/// <summary>Host: a click (down and up in the coming frame) at a screen point, y up from the bottom.</summary>
		public static void Click(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			buttonsDown[0] = buttonsUp[0] = true;
		}

		/// <summary>Host: the value of a named axis.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static AccelerationEvent[] accelerationEvents
		{
			get { AccelerationEvent e = new AccelerationEvent(); e.m_acceleration = acceleration; return new AccelerationEvent[] { e }; }
		}

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return pressed.Contains(Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(Name(key)); }
		public static bool GetKeyUp(string name) { return released.Contains(name); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0;
		}

		// OnMouseEnter/Exit/Up for the enabled GUI texture under the mouse, else the collider under
		// it, seen through Camera.main.
		internal static void MouseMessages()
		{
			Camera cam = Camera.main;
			GameObject now = null;
			RaycastHit hit;
			foreach (GUITexture t in Object.FindObjectsOfType(typeof(GUITexture)))
				if (now == null && t.enabled && t.HitTest(mousePosition)) now = t.gameObject;
			if (now == null && cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out hit)) now = hit.collider.gameObject;
			if (hover != now)
			{
				if (hover) hover.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				if (now) now.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
				hover = now;
			}
			if (buttonsDown[0]) pressedOn = now;
			if (buttonsUp[0] && pressedOn)
			{
				pressedOn.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				pressedOn = null;
			}
		}
	}
}

namespace UnityEngine
{
	public class iPhoneKeyboard { }
}
