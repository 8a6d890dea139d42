// Stand-in for Unity's immediate-mode GUILayout, editor Gizmos and the axis Input: no drawing, only what the host shows and clicks.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayout
	{
		// the Label and Button texts of the last OnGUI pass, for the host's `show`
		public static readonly List<string> shown = new List<string>();
		// set by the host's `click TEXT`: the Button of that text returns true in the next OnGUI pass
		public static string clicked;
		static string clickedThisPass;

		// afterUpdate runs just before the OnGUI pass
		static GUILayout() { PlayerLoop.afterUpdate.Add(BeginPass); }
		static void BeginPass()
		{
			shown.Clear();
			clickedThisPass = clicked;
			clicked = null;
		}

		public static void Label(string text) { shown.Add(text); }
		public static bool Button(string text)
		{
			shown.Add(text);
			return text == clickedThisPass;
		}
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public static class Input
	{
		// the game reads the Wii U gamepad (WiiUInput); there are no axes here to reset
		public static void ResetInputAxes() { }
	}
}
