// Stand-in for the game engine's immediate-mode GUI: every label, button and window title drawn in a frame is
// recorded for the host to print, and a button reports the host's click inside its rect.
// It is not the engine: a plain replacement with only the members the scripts call.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		internal GUIStyle Clone() { return new GUIStyle { fontSize = fontSize, normal = new GUIStyleState { textColor = normal.textColor } }; }
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin = new GUISkin();
		static Vector2 origin;

		// Records what was drawn and where, in screen coordinates.
		static void Record(Rect position, string text)
		{
			Engine.GuiTexts.Add(text);
			Engine.GuiRects.Add(new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height));
		}

		public static void Label(Rect position, string text) { Record(position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

		public static bool Button(Rect position, string text)
		{
			Record(position, text);
			// The first button that takes the click uses it up, so a button drawn after it in the same place does not fire.
			if (!Engine.Click.HasValue || !position.Contains(Engine.Click.Value - origin)) return false;
			Engine.Click = null;
			return true;
		}
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record(clientRect, text);
			origin = new Vector2(clientRect.x, clientRect.y);
			try { func(id); }
			finally { origin = Vector2.zero; }
			return clientRect;
		}
	}
}
