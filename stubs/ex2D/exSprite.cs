// Stand-in for ex2D's exSprite: a sprite renderer that keeps its values.
public class exSprite : exPlane
{
}
