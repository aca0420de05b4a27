using ParkingGame;
using ParkingGame.Levels;
using UnityEngine;

namespace CyroRex
{
	public class GhostTrigger : LevelElement 
	{
		bool wasEnter;

		void OnTriggerEnter(Collider otherCollider)
		{
			if(otherCollider.transform.parent.transform.parent.name.Equals("Trailer"))
			{
				return;
			}
			
			var vehicle = otherCollider.gameObject;
			if (vehicle.layer != LayerMask.NameToLayer("Vehicle"))
				return;

			if (!wasEnter)
			{
				wasEnter = true;
				GhostManager.Instance.PlayGhost();
			}
		}

		public override void ResetObjectState()
		{
			base.ResetObjectState();

			this.wasEnter = false;
		}
	}
}
