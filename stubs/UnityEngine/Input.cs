// Stand-in for UnityEngine.Input: the host sets the pointer, the buttons and the axes;
// the scripts read them. A button pressed by the host is "down" for one frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static readonly bool[] s_buttons = new bool[3];
		static readonly bool[] s_buttonsDown = new bool[3];
		static readonly bool[] s_buttonsUp = new bool[3];
		static bool s_axesReset;

		public static Vector3 mousePosition;

		#region host
		public static void SetAxis(string axisName, float value)
		{
			s_axes[axisName] = value;
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !s_buttons[button]) s_buttonsDown[button] = true;
			if (!pressed && s_buttons[button]) s_buttonsUp[button] = true;
			s_buttons[button] = pressed;
		}

		internal static void EndFrame()
		{
			s_axesReset = false;
			for (int i = 0; i < 3; i++) s_buttonsDown[i] = s_buttonsUp[i] = false;
		}

		internal static void Reset()
		{
			s_axes.Clear();
			EndFrame();
			for (int i = 0; i < 3; i++) s_buttons[i] = false;
			mousePosition = Vector3.zero;
		}
		#endregion

		public static float GetAxis(string axisName)
		{
			float v;
			return !s_axesReset && s_axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			float v = GetAxis(axisName);
			return v > 0f ? 1f : v < 0f ? -1f : 0f;
		}

		/// <summary>As in Unity, the axes read 0 until the frame ends; what the host holds comes back.</summary>
		public static void ResetInputAxes()
		{
			s_axesReset = true;
		}

		public static bool GetMouseButton(int button) { return s_buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return s_buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_buttonsUp[button]; }
	}
}
