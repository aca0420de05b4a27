using UnityEngine;

namespace ParkingGame
{
    public class Vehicle : MonoBehaviour
    {
        Rigidbody rigidbodyComponent;

        public Rigidbody Rigidbody
        {
            get
            {
                if (rigidbodyComponent == null)
                    rigidbodyComponent = GetComponent<Rigidbody>();
                return rigidbodyComponent;
            }
        }
    }
}
