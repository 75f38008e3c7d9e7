// Stand-in for NGUI's UITexture: a widget showing a whole texture; only the texture is kept.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
