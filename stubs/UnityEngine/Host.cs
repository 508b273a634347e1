// Stands in for the Unity engine's runtime: the host program's side (clock, mouse, keyboard, scene objects, requests).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Output;
		public static Action<string> LevelRequested;
		public static Action<string> UrlOpened;
		public static Action QuitRequested;
		public static bool NetworkReachable = true;
		public static string LaunchUrl;
		public static List<GameObject> Objects = new List<GameObject>();
		public static List<string> Shown = new List<string>();

		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static double time;
		internal static int frameCount;
		internal static float mouseX, mouseY;
		internal static bool down, frameDown, wasDown;
		internal static string typed;
		internal static Rect? focus;
		static HashSet<string> shownBefore = new HashSet<string>();

		public static void Reset()
		{
			Objects.Clear();
			coroutines.Clear();
			Shown.Clear();
			shownBefore.Clear();
			time = frameCount = 0;
			mouseX = mouseY = 0;
			down = frameDown = wasDown = false;
			typed = null;
			focus = null;
			GUI.matrix = Matrix4x4.identity;
			GUI.skin = null;
			NetworkReachable = true;
			LaunchUrl = null;
			PlayerPrefs.Forget();
		}

		// One frame: the mouse state set since the last frame becomes this frame's.
		public static void AdvanceTime(float seconds)
		{
			time += seconds;
			frameCount++;
			wasDown = frameDown;
			frameDown = down;
		}

		public static void SetMouse(float x, float y, bool leftDown)
		{
			mouseX = x;
			mouseY = y;
			down = leftDown;
		}

		public static void TypeText(string s)
		{
			typed += s;
		}

		public static void RunCoroutines()
		{
			coroutines.RemoveAll(c => c.done || !c.owner);
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner)
					c.Step();
		}

		public static void BeginGUI()
		{
			Shown.Clear();
			GUI.matrix = Matrix4x4.identity;
		}

		public static void EndGUI()
		{
			shownBefore = new HashSet<string>(Shown);
		}

		internal static void Show(string kind, string text)
		{
			string s = kind + " " + text;
			if (!shownBefore.Contains(s) && !Shown.Contains(s))
				Print("[" + kind + "] " + text);
			Shown.Add(s);
		}

		internal static void Print(string s)
		{
			Output?.Invoke(s);
		}
	}
}
