/*
 * Holds the sprite that shows a category's icon.
 */
using UnityEngine;

public class UICategoryIcon : MonoBehaviour
{
	public UISprite categoryIcon;
}
