// Stands in for the Unity engine: immediate-mode GUI answering the host's mouse and keyboard, Screen, Input and Time.
namespace UnityEngine
{
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;

		static bool Clicked(Rect r)
		{
			return Input.GetMouseButtonUp(0) && r.Contains(matrix.Inverse(Host.mouseX, Host.mouseY));
		}

		// A text left empty (the skin's style draws it) shows as the style's name.
		static string Text(string t, GUIStyle s) { return t.Length > 0 || s == null ? t : s.name; }

		public static void Label(Rect r, string t) { Host.Show("label", t); }
		public static void Label(Rect r, string t, GUIStyle s) { Host.Show("label", Text(t, s)); }
		public static void Box(Rect r, string t, GUIStyle s) { Host.Show("box", Text(t, s)); }

		public static bool Button(Rect r, string t) { return Button(r, t, null); }

		public static bool Button(Rect r, string t, GUIStyle s)
		{
			Host.Show("button", Text(t, s));
			return Clicked(r);
		}

		public static bool Toggle(Rect r, bool v, string t)
		{
			if (Clicked(r))
				v = !v;
			Host.Show("toggle", t + (v ? " [x]" : " [ ]"));
			return v;
		}

		// A press inside the field focuses it; typed text ('\b' erases) goes to the focused field, or the next one drawn.
		public static string TextField(Rect r, string t, int maxLength)
		{
			Vector2 p = matrix.Inverse(Host.mouseX, Host.mouseY);
			if (Input.GetMouseButtonDown(0) && r.Contains(p))
				Host.focus = r;
			if (Host.typed != null && (Host.focus == null || Host.focus.Equals(r)))
			{
				foreach (char ch in Host.typed)
					t = ch != '\b' ? t + ch : t.Length > 0 ? t.Substring(0, t.Length - 1) : t;
				Host.typed = null;
				Host.focus = r;
				if (t.Length > maxLength)
					t = t.Substring(0, maxLength);
			}
			Host.Show("field", t);
			return t;
		}

		public static void DrawTexture(Rect r, Texture t)
		{
			Host.Shown.Add("texture " + (t == null ? "none" : t.name));
		}
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Input
	{
		public static bool GetMouseButton(int b) { return b == 0 && Host.frameDown; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && Host.frameDown && !Host.wasDown; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && !Host.frameDown && Host.wasDown; }

		// Pixels with the origin at the bottom left, as in Unity.
		public static Vector3 mousePosition { get { return new Vector3(Host.mouseX, Screen.height - Host.mouseY, 0); } }
	}

	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static int frameCount { get { return Host.frameCount; } }
	}
}
