using UnityEngine;

namespace ParkingGame
{
    public class Car : Vehicle
    {
        bool canDrive = true;
        Drivetrain drivetrain;

        public Drivetrain Drivetrain
        {
            get
            {
                if (drivetrain == null)
                    drivetrain = GetComponent<Drivetrain>();
                return drivetrain;
            }
        }

        public bool CanDrive
        {
            get { return canDrive; }
            set
            {
                canDrive = value;
                if (Rigidbody == null)
                    return;
                Rigidbody.isKinematic = !value;
                if (!value)
                {
                    Rigidbody.velocity = Vector3.zero;
                    Rigidbody.angularVelocity = Vector3.zero;
                }
            }
        }
    }
}
