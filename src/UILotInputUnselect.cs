using UnityEngine;

/// <summary>
/// The button that leaves the selected lot: it cancels its menu's pending choice, then unselects.
/// </summary>
public class UILotInputUnselect : MonoBehaviour
{
	private UISprite m_sprite;
	private bool m_inputEnabled = true;

	void Awake()
	{
		m_sprite = gameObject.GetComponentInChildren<UISprite>();
	}

	void OnClick()
	{
		if (m_inputEnabled)
		{
			transform.GetComponentInParents<UILotMenu>().confirm.Cancel();
			Lot.Unselect();
		}
	}

	public void SetInputEnabled(bool e)
	{
		m_sprite.color = (e ? Color.white : Color.gray);
		m_inputEnabled = e;
		collider.enabled = e;
	}
}
