using UnityEngine;

/// <summary>
/// The city's redeem-code popup: Show opens its window, Redeem tries the code typed in input and
/// shows success or failure; a redeemed code's content is then provided (the garage on its
/// vehicle, the Plaza on its minifig, its special job). A code redeemed before shows neither.
/// </summary>
public class UIRedeemCodePopup : MonoBehaviour
{
	public GameObject window;
	public UIInput input;
	public GameObject success;
	public GameObject failure;

	void Awake()
	{
		Messenger<string>.AddListener("UnlockPromoSuccess", OnUnlockPromoSuccess);
		Messenger<string>.AddListener("UnlockPromoFailed", OnUnlockPromoFailed);
	}

	void OnDestroy()
	{
		Messenger<string>.RemoveListener("UnlockPromoSuccess", OnUnlockPromoSuccess);
		Messenger<string>.RemoveListener("UnlockPromoFailed", OnUnlockPromoFailed);
	}

	public void Show()
	{
		input.text = string.Empty;
		ShowResult(false, false);
		window.SetActive(true);
	}

	public void Hide()
	{
		window.SetActive(false);
	}

	public void Redeem()
	{
		ShowResult(false, false);
		SingletonBehaviour<PromoController>.instance.UnlockPromo(input.text);
	}

	private void ShowResult(bool succeeded, bool failed)
	{
		success.SetActive(succeeded);
		failure.SetActive(failed);
	}

	private void OnUnlockPromoSuccess(string code)
	{
		ShowResult(true, false);
		Messenger<string>.Broadcast("ProvideContentForPromo", code);
	}

	private void OnUnlockPromoFailed(string code)
	{
		ShowResult(false, true);
	}
}
