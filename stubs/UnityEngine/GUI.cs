// Stand-in for UnityEngine.GUI: immediate-mode drawing that draws nothing but keeps the labels'
// text of the last frame; a button or grid reports a choice only when the host sets one.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>The text of the button the host clicks in the next OnGUI, or null.</summary>
		public static string clickedButton;

		/// <summary>The item the host picks in the next SelectionGrid, or -1.</summary>
		public static int selectedGridItem = -1;

		/// <summary>The text of the labels drawn in the last frame.</summary>
		public static readonly List<string> labels = new List<string>();

		public static void Label(Rect position, string text) { labels.Add(text); }

		public static bool Button(Rect position, string text)
		{
			if (clickedButton != text) return false;
			clickedButton = null;
			return true;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			if (selectedGridItem < 0) return selected;
			int item = selectedGridItem;
			selectedGridItem = -1;
			return item;
		}
	}
}
