using UnityEngine;

namespace ParkingGame.Menu
{
    public class MenuWindow : MonoBehaviour
    {
    }
}
