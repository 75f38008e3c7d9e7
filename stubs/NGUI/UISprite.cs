// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas; only the name is kept.
public class UISprite : UIWidget
{
	public string spriteName;
}
