using UnityEngine;

public class SnowPlow : MonoBehaviour
{
}
