// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent):
// a plain stand-in for the engine, which is not available here. Nothing is drawn; each OnGUI pass
// records what it drew, and a click queued on a control's text is answered in the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static List<string> drawn = new List<string>();
		internal static List<string> lastPass = new List<string>();
		internal static readonly HashSet<string> clicks = new HashSet<string>();
		static HashSet<string> clicksThisPass = new HashSet<string>();

		public static int depth { get; set; }
		public static GUISkin skin { get; set; }

		internal static void Reset()
		{
			drawn.Clear();
			lastPass.Clear();
			clicks.Clear();
			clicksThisPass.Clear();
			skin = null;
			depth = 0;
		}

		internal static void BeginPass()
		{
			drawn = new List<string>();
			clicksThisPass = new HashSet<string>(clicks);
			clicks.Clear();
		}

		internal static void EndPass() { lastPass = drawn; }

		internal static bool Clicked(string text) { return clicksThisPass.Remove(text); }

		internal static void Record(string what) { drawn.Add("[depth " + depth + "] " + what); }

		public static void Box(Rect position, string text) { Record("box \"" + text + "\""); }

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("texture " + (image == null ? "(none)" : image.name) + " at " + position.x + "," + position.y + " size " + position.width + "x" + position.height);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("label \"" + text + "\" at " + position.x + "," + position.y);
		}
	}

	public static class GUILayout
	{
		/// <summary>
		/// These calls do no layout in this stub, and the areas, rows and spaces they would make
		/// are not recorded; in Unity they group and place the controls that follow.
		/// </summary>
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }

		public static void Label(string text, GUIStyle style) { GUI.Record("label \"" + text + "\""); }

		public static bool Button(string text)
		{
			GUI.Record("button \"" + text + "\"");
			return GUI.Clicked(text);
		}

		public static bool Toggle(bool value, string text)
		{
			if (GUI.Clicked(text))
				value = !value;
			GUI.Record("toggle \"" + text + "\" " + (value ? "on" : "off"));
			return value;
		}
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public string name { get; set; } = "";
		public int fontSize { get; set; }
		public GUIStyleState normal { get; private set; } = new GUIStyleState();

		public GUIStyle() { }

		/// <summary>
		/// Copies only the name, the font size and the normal text colour, where Unity's copy
		/// constructor copies every setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			normal.textColor = other.normal.textColor;
		}

		// A rough measure: no fonts are loaded here.
		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : 12;
			return new Vector2(content.text.Length * size * 0.6f, size * 1.25f);
		}

		public static implicit operator GUIStyle(string str)
		{
			GUIStyle found = GUI.skin == null ? null : GUI.skin.GetStyle(str);
			return found ?? new GUIStyle { name = str };
		}
	}

	public class GUISkin
	{
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName)
		{
			foreach (GUIStyle s in customStyles)
				if (s.name == styleName)
					return s;
			Debug.Log("Unable to find style '" + styleName + "' in skin");
			// Unity logs a warning here and returns the skin's error style; this stub logs a plain
			// message and returns null.
			return null;
		}
	}

	public class GUIContent
	{
		public string text { get; set; }

		public GUIContent(string text) { this.text = text; }
	}
}
