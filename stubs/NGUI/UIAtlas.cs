// Stand-in for NGUI's UIAtlas: a sprite sheet. Only the replacement link (an SD/HD swap) is kept.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}
