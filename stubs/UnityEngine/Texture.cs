// Stand-in for Unity's UnityEngine.Texture and Texture2D: a named image asset (not decoded).
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }
}
