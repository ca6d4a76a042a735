// A stand-in for the Unity engine, not Unity: immediate-mode GUI without a renderer.
// It keeps what the last Repaint pass drew, so that the host can show it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { MouseDown, Repaint, Layout }

	public static class Screen
	{
		// Set by the host
		public static int width = 1600;
		public static int height = 1000;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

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
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle GetStyle(string styleName) { return customStyles.FirstOrDefault(s => s.name == styleName) ?? new GUIStyle(); }
	}

	public static class GUI
	{
		// One label, button or texture as it stands on the screen
		public class Drawn
		{
			public string text;
			public Rect rect;
			public Color color;
		}

		public static Matrix4x4 matrix;
		public static GUISkin skin;
		public static Color color;

		public static List<Drawn> drawn = new List<Drawn>();
		static EventType pass;
		static Vector2? click;

		internal static void BeginPass(EventType type, Vector2? clickPoint)
		{
			pass = type;
			click = clickPoint;
			if (pass == EventType.Repaint)
			{
				drawn.Clear();
			}
		}

		internal static void ResetState()
		{
			matrix = Matrix4x4.identity;
			skin = new GUISkin();
			color = Color.white;
		}

		static Rect OnScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		static void Draw(string text, Rect position)
		{
			if (pass == EventType.Repaint)
			{
				drawn.Add(new Drawn { text = text, rect = OnScreen(position), color = color });
			}
		}

		public static void DrawTexture(Rect position, Texture image) { Draw(image ? image.name : "", position); }

		public static void Label(Rect position, string text, GUIStyle style) { Draw(text, position); }

		public static bool Button(Rect position, string text)
		{
			Draw(text, position);
			if (pass == EventType.MouseDown && click.HasValue && OnScreen(position).Contains(click.Value))
			{
				// The event is used up
				click = null;
				return true;
			}
			return false;
		}

		public static bool Button(Rect position, Texture image) { return Button(position, image ? image.name : ""); }
	}
}
