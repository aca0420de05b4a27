// Stand-in for ex2D's exSpriteBorder: a nine-sliced border that keeps its size and colour.
public class exSpriteBorder : exPlane
{
}
