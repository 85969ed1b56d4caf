// Stand-in for NGUI 2's UISlicedSprite: a UISprite.
public class UISlicedSprite : UISprite
{
}
