// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.BloomOptimized: a plain image effect component.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour
    {
    }
}
