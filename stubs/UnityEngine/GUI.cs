// Stand-in for the Unity engine (UnityEngine): IMGUI. Nothing is drawn; what OnGUI draws in a
// frame is kept for the host to print, and GUI.Button returns true for a button the host clicked.
// Written for this project.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.white;
	}

	public class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; normal = new GUIStyleState { textColor = other.normal.textColor }; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle box { get; set; } = new GUIStyle();
		public GUIStyle scrollView { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		static List<string> s_frame = new List<string>();
		internal static List<string> s_lastFrame = new List<string>();
		internal static readonly List<string> s_clicks = new List<string>();

		public static GUISkin skin { get; set; } = new GUISkin();

		public static void Label(Rect position, string text) => s_frame.Add("Label: " + text);
		public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
		public static void Box(Rect position, string text) => s_frame.Add("Box: " + text);
		public static void Box(Rect position, string text, GUIStyle style) => Box(position, text);
		public static bool Button(Rect position, string text, GUIStyle style) => Button(position, text);
		public static bool Button(Rect position, string text)
		{
			s_frame.Add("Button: " + text);
			return s_clicks.Remove(text);
		}
		/// <summary>
		/// The scroll position comes back unchanged in this stub, while Unity's returns it as the
		/// user scrolled. The overloads above that take a style also ignore it.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
		public static void EndScrollView() { }

		internal static void BeginFrame() { s_frame = new List<string>(); }
		internal static void EndFrame()
		{
			s_lastFrame = s_frame;
			s_clicks.Clear();
		}
	}
}
