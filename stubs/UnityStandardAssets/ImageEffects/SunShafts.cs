// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.SunShafts: a plain image effect component.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class SunShafts : MonoBehaviour
    {
    }
}
