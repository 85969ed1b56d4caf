// Stand-in for the clipped tk2d sprite (tk2dClippedSpriteSample): a plain sprite.
public class tk2dClippedSpriteSample : tk2dBaseSprite
{
}
