// Stand-in for NGUI's UIWidget: the common base of the drawn UI parts (sprites, labels, textures).
// Nothing is drawn; a widget keeps its colour and can be enabled or disabled.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	// Sizing to the art's pixels has nothing to do without art.
	public virtual void MakePixelPerfect()
	{
	}
}
