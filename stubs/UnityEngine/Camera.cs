// Stand-in for Unity's UnityEngine.Camera: a plain component (nothing is rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
