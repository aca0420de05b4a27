// Stand-in for Unity Cinematic Effects' UnityStandardAssets.CinematicEffects.DepthOfField: a plain component with its focus target.
using System;
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class DepthOfField : MonoBehaviour
    {
        [Serializable]
        public struct FocusSettings
        {
            public Transform transform;
        }

        public FocusSettings focus;
    }
}
