// Stand-in of the Unity engine (not Unity's code): the immediate-mode GUI. Nothing is drawn: each
// control of the frame's OnGUI pass is recorded (the screen, for the host to read), and buttons,
// toggles, sliders and text fields answer the mouse and typed text that the host set.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { ScaleToFit = 2 }

	public class GUI
	{
		/// <summary>One recorded control: its kind (Box, Label, Button, Toggle, Slider, TextField, Texture), rect and text.</summary>
		public class Drawn
		{
			public string kind;
			public Rect rect;
			public string text;
			public Texture texture;

			public override string ToString() { return kind + " '" + text + "'"; }
		}

		/// <summary>What the last OnGUI pass drew, in order.</summary>
		public static readonly List<Drawn> drawn = new List<Drawn>();

		/// <summary>Host: text typed into the text field that the mouse clicks.</summary>
		public static string typed;

		private static GUISkin m_skin;
		private static bool m_enabled = true;
		private static Rect? hot;
		private static bool used;

		public static GUISkin skin { get { return m_skin ?? (m_skin = new GUISkin()); } set { m_skin = value; } }
		public static bool enabled { set { m_enabled = value; } }

		internal static void Reset()
		{
			drawn.Clear();
			typed = null;
			hot = null;
			m_skin = null;
			m_enabled = true;
		}

		internal static void BeginPass()
		{
			drawn.Clear();
			m_enabled = true;
			used = false;
		}

		private static void Record(string kind, Rect rect, string text, Texture texture = null)
		{
			Drawn d = new Drawn();
			d.kind = kind;
			d.rect = rect;
			d.text = text;
			d.texture = texture;
			drawn.Add(d);
		}

		// The mouse in GUI coordinates: y runs down from the top of the screen.
		private static bool MouseIn(Rect rect)
		{
			Vector3 m = Input.mousePosition;
			return rect.Contains(m.x, Screen.height - m.y);
		}

		public static void Box(Rect position, string text) { Record("Box", position, text); }

		public static void Label(Rect position, string text) { Record("Label", position, text); }

		// A control is clicked when the mouse goes down on it and comes up on it; the first one
		// clicked takes the mouse-up, so no later control of the pass (another script's) sees it.
		private static bool Clicked(Rect position)
		{
			if (used || !m_enabled || !MouseIn(position)) return false;
			if (Input.GetMouseButtonDown(0)) hot = position;
			used = Input.GetMouseButtonUp(0) && hot.Equals(position);
			return used;
		}

		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text);
			return Clicked(position);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			Record("Toggle", position, text + (value ? " [x]" : " [ ]"));
			return Clicked(position) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Record("Slider", position, value.ToString());
			if (m_enabled && (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0)) && MouseIn(position) && position.width > 0)
				return Mathf.Clamp(leftValue + (rightValue - leftValue) * (Input.mousePosition.x - position.x) / position.width,
					Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
			return value;
		}

		public static string TextField(Rect position, string text)
		{
			if (typed != null && Clicked(position))
			{
				text = typed;
				typed = null;
			}
			Record("TextField", position, text);
			return text;
		}

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, image != null ? image.name : null, image); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
	}

	public class GUIContent
	{
		internal readonly string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		/// <summary>Host setting: the width of one character, for CalcSize.</summary>
		public float charWidth = 10;
		public float lineHeight = 20;

		public Vector2 CalcSize(GUIContent content)
		{
			return new Vector2((content.text ?? "").Length * charWidth, lineHeight);
		}
	}

	public class Font : Object { }

	public class GUISkin : Object
	{
		private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public Font font { get; set; }

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle();
			return s;
		}
	}

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition)
		{
			GUITexture t = this as GUITexture;
			return t != null && t.pixelInset.Contains(screenPosition.x, screenPosition.y);
		}
	}

	public class GUITexture : GUIElement
	{
		public Rect pixelInset { get; set; }
	}
}
