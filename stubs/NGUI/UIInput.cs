// Stand-in for NGUI's UIInput: a text field; the host types into it by setting its text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = string.Empty;
}
