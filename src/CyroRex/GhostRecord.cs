/*
 * Holds one sampled frame of a ghost run as plain floats and float arrays: body position, body
 * rotation quaternion, per-slot wheel rotation quaternions and the time of capture.
 */
using UnityEngine;

namespace CyroRex
{
	[System.Serializable]
	public class GhostRecord 
	{
		public float		BodyPosition_x { get; set; }
		public float		BodyPosition_y { get; set; }
		public float		BodyPosition_z { get; set; }

		public float		BodyRotation_x { get; set; }
		public float		BodyRotation_y { get; set; }
		public float		BodyRotation_z { get; set; }
		public float		BodyRotation_w { get; set; }

		public float[]		WheelsRotations_x { get; set; }
		public float[]		WheelsRotations_y { get; set; }
		public float[]		WheelsRotations_z { get; set; }
		public float[]		WheelsRotations_w { get; set; }

		/// <summary>
		/// Seconds of elapsed game time at capture, or seconds since Record in independent mode; if
		/// every record has zero here, GhostPlayer falls back to even spacing.
		/// </summary>
		public float		FrameTime { get; set; }

		/// <summary>
		/// Gives one-entry wheel arrays, so only slot 0 exists until the properties are replaced.
		/// </summary>
		public GhostRecord()
		{
			WheelsRotations_x = new float[1];
			WheelsRotations_y = new float[1];
			WheelsRotations_z = new float[1];
			WheelsRotations_w = new float[1];
		}

		/// <summary>
		/// Fills two wheel slots: slot 0 from _wheelRotation1 and slot 1 from _wheelRotation2.
		/// GhostPlayer spreads them over wheel indices below wheelsCount - 2 and from 2 up.
		/// </summary>
		public GhostRecord(Vector3 _bodyPosition, Quaternion _bodyRotation, Quaternion _wheelRotation1, Quaternion _wheelRotation2, float frameTime)
		{
			FrameTime = frameTime;

			BodyPosition_x = _bodyPosition.x;
			BodyPosition_y = _bodyPosition.y;
			BodyPosition_z = _bodyPosition.z;

			BodyRotation_x = _bodyRotation.x;
			BodyRotation_y = _bodyRotation.y;
			BodyRotation_z = _bodyRotation.z;
			BodyRotation_w = _bodyRotation.w;

			WheelsRotations_x = new float[2];
			WheelsRotations_y = new float[2];
			WheelsRotations_z = new float[2];
			WheelsRotations_w = new float[2];

			WheelsRotations_x[0] = _wheelRotation1.x;
			WheelsRotations_y[0] = _wheelRotation1.y;
			WheelsRotations_z[0] = _wheelRotation1.z;
			WheelsRotations_w[0] = _wheelRotation1.w;

			WheelsRotations_x[1] = _wheelRotation2.x;
			WheelsRotations_y[1] = _wheelRotation2.y;
			WheelsRotations_z[1] = _wheelRotation2.z;
			WheelsRotations_w[1] = _wheelRotation2.w;
		}
	}
}
