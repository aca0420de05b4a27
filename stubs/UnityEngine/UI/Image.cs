// Stand-in for Unity's UnityEngine.UI.Image: the fill value it shows.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float fill = 1f;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }
}
