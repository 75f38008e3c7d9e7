// Stand-in for NGUI's UISlicedSprite: a nine-sliced UISprite; it behaves as a plain sprite here.
public class UISlicedSprite : UISprite
{
}
