// Stand-in for NGUI's UIFont: a bitmap font. Only the replacement link (an SD/HD swap) is kept.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
