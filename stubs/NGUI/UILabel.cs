// Stand-in for NGUI's UILabel: a widget showing a line of text; only the text is kept.
public class UILabel : UIWidget
{
	public string text = string.Empty;
}
