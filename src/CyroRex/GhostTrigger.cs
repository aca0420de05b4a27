/*
 * Starts ghost playback through GhostManager the first time a collider on the Vehicle layer
 * enters, ignoring colliders whose grandparent is named "Trailer". ResetObjectState re-arms it,
 * and its presence makes GhostPlayer time playback from Play.
 */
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
			Transform parent = otherCollider.transform.parent;
			if(parent != null && parent.parent != null && parent.parent.name.Equals("Trailer"))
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
