/// <summary>
/// A button of the popups, by its index in each UIPopupButtonGroup; None hides nothing.
/// </summary>
public enum PopupButtonType
{
	None = -1,
	City = 0,
}
