// Stand-in for the game engine's immediate-mode GUI (namespace UnityEngine). Nothing is drawn: each
// control of a frame is recorded with its kind, screen rect, text and colour, a tap inside a button's
// rect presses it, and a tapped text control takes the typed text.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in customStyles)
				if (s.name == styleName) return s;
			return null;
		}
	}

	public enum ScaleMode { ScaleAndCrop, ScaleToFit }

	public struct GUIControl
	{
		public string kind, text;
		public Rect rect;
		public Color color;
		public override string ToString() { return kind + " \"" + text + "\" " + rect; }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		public static Color color = Color.white;
		public static List<GUIControl> controls = new List<GUIControl>();
		internal static Rect? focus;
		static float originX, originY;

		// Records a control given relative to the current window and tells whether a tap landed in it.
		internal static bool Record(string kind, Rect r, string text, out Rect screen)
		{
			screen = new Rect(r.x + originX, r.y + originY, r.width, r.height);
			controls.Add(new GUIControl { kind = kind, rect = screen, text = text, color = color });
			return Input.down && screen.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		public static void Label(Rect r, string text) { Record("Label", r, text, out r); }
		public static bool Button(Rect r, string text, GUIStyle style = null) { return Record("Button", r, text, out r); }
		public static void DrawTexture(Rect r, Texture2D image) { Record("Texture", r, image ? image.name : "", out r); }
		public static void DrawTexture(Rect r, Texture2D image, ScaleMode mode, bool alphaBlend, float aspect) { DrawTexture(r, image); }

		public static Rect Window(int id, Rect r, WindowFunction func, string text, GUIStyle style)
		{
			Record("Window", r, text, out r);
			float x = originX, y = originY;
			originX = r.x;
			originY = r.y;
			GUILayout.Begin();
			func(id);
			originX = x;
			originY = y;
			return r;
		}

		// A text control: a tap gives it the keyboard, and the typed text goes in, cut at maxLength.
		internal static string Edit(string kind, Rect r, string text, int maxLength, char mask)
		{
			Rect screen;
			if (Record(kind, r, text, out screen)) focus = screen;
			if (focus.Equals(screen)) text += Input.inputString;
			if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			GUIControl c = controls[controls.Count - 1];
			c.text = mask == '\0' ? text : new string(mask, text.Length);
			controls[controls.Count - 1] = c;
			return text;
		}
	}

	public class GUILayoutOption
	{
		internal bool isWidth;
		internal float size;
	}

	// Places controls one after another, down, or across between Begin/EndHorizontal; each takes its
	// size from the Min/Max options or 100 by 20 pixels.
	public static class GUILayout
	{
		static float x, y, rowHeight;
		static bool across;

		internal static void Begin()
		{
			x = y = 0;
			across = false;
		}

		static Rect Place(GUILayoutOption[] options)
		{
			float w = 100, h = 20;
			foreach (GUILayoutOption o in options)
				if (o.isWidth) w = o.size; else h = o.size;
			Rect r = new Rect(x, y, w, h);
			if (across)
			{
				x += w;
				rowHeight = Mathf.Max(rowHeight, h);
			}
			else y += h;
			return r;
		}

		public static void Space(float pixels)
		{
			if (across) x += pixels; else y += pixels;
		}
		public static void BeginHorizontal()
		{
			across = true;
			rowHeight = 0;
		}
		public static void EndHorizontal()
		{
			across = false;
			x = 0;
			y += rowHeight;
		}

		public static void Label(string text) { Rect r; GUI.Record("Label", Place(new GUILayoutOption[0]), text, out r); }
		public static bool Button(string text) { Rect r; return GUI.Record("Button", Place(new GUILayoutOption[0]), text, out r); }
		public static string TextArea(string text, int maxLength, params GUILayoutOption[] options) { return GUI.Edit("TextArea", Place(options), text, maxLength, '\0'); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Edit("TextField", Place(options), text, -1, '\0'); }
		public static string PasswordField(string text, char mask, int maxLength, params GUILayoutOption[] options) { return GUI.Edit("PasswordField", Place(options), text, maxLength, mask); }

		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption { isWidth = true, size = w }; }
		public static GUILayoutOption MaxWidth(float w) { return new GUILayoutOption { isWidth = true, size = w }; }
		public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption { size = h }; }
		public static GUILayoutOption MaxHeight(float h) { return new GUILayoutOption { size = h }; }
	}
}
