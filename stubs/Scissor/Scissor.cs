// Stand-in for the Scissor script that clips a camera's view to a rectangle: nothing is rendered,
// so it does nothing.
using UnityEngine;

public static class Scissor
{
	public static void SetScissorRect(Camera cam, Rect r)
	{
	}
}
