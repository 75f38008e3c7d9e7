/*
 * Lets other code reach the unlock button of a neighborhood through this component.
 */
using UnityEngine;

public class UINeighborhood : MonoBehaviour
{
	public UIButtonMessage unlockButton;
}
