/*
 * Samples the player's vehicle pose into a fixed buffer of GhostRecords and saves it through
 * GhostManager. Record resets the write index and starts sampling, and LateUpdate adds at most one
 * record per 0.1 s of Time.time. Save adds a final record, wraps the filled part in a
 * GhostRecordsTable and hands its serialized form to GhostManager.Save as ".bin". The body and
 * wheel transforms are taken from GameManager's vehicle in Awake.
 */
using System;
using CyroRex;
using ParkingGame;
using ParkingGame.Gameplay;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CyroRex
{
	public class GhostRecorder : MonoBehaviour 
	{
		public Transform	bodyTrans;
		public Transform[]	wheelsTrans;
		
		/// <summary>
		/// When set, frame times count from the Record call instead of from level start.
		/// </summary>
		private bool		recordGhostIndependent;
		private GhostRecord[]		ghostData;
		private int					ghostDataIndex = 0;
		public State	state = State.idle;	

		/// <summary>
		/// Seconds between samples; also sets the buffer size in Awake.
		/// </summary>
		public const float stepDeltaTime = 0.1f;
		private float nextUpdateTime;
		
		private float			independentTime; 
		
		public GhostRecordsTable recordsToSave = null;
		
		/// <summary>
		/// Drops samples once the buffer is full. Wheels 0 and 2 supply the two wheel slots, so the
		/// vehicle needs at least three wheels.
		/// </summary>
		private void AddRecord()
		{
			if (ghostDataIndex == ghostData.Length)
				return;
			ghostData[ghostDataIndex++] = new GhostRecord(
				bodyTrans.position, 
				bodyTrans.rotation, 
				wheelsTrans[0].localRotation, 
				wheelsTrans[2].localRotation,
				(GameManager.Instance.ElapsedTime));
		}
		
		private  void AddRecordIndependent()
		{
			if (ghostDataIndex == ghostData.Length)
				return;
			ghostData[ghostDataIndex++] = new GhostRecord(
				bodyTrans.position, 
				bodyTrans.rotation, 
				wheelsTrans[0].localRotation, 
				wheelsTrans[2].localRotation,
				(GameManager.Instance.ElapsedTime - independentTime));
		}
		
		public GhostRecordsTable GetGhostSavedData()
		{
			// This Time includes PenaltyTime, unlike the one in SaveToFile.
			return new GhostRecordsTable(ghostDataIndex, ghostData, GameManager.Instance.ElapsedTime + GameManager.Instance.PenaltyTime);
		}
		
		public void SaveToFile(GhostRecord[] _data, int _count, bool saveOnServer)
		{
			// GhostPlayer maps its clock onto this Time, the elapsed time at saving.
			recordsToSave = new GhostRecordsTable(_count, _data, GameManager.Instance.ElapsedTime);
		
			var dataSerialized = Serializer.Serialize(recordsToSave);			
			GhostManager.Instance.Save(dataSerialized, ".bin", saveOnServer);
		}

		public void Record(bool _recordGhostIndependent)
		{
			recordGhostIndependent = _recordGhostIndependent;
			state = State.record;
			ghostDataIndex = 0;
			
			independentTime = GameManager.Instance.ElapsedTime;
		}
		
		public void Save()
		{
			Save(false);
		}
		
		public void Save(bool saveOnServer)
		{
			if (this.state == State.record)
			{
				// State changes before the final sample, so a second Save does nothing.
				state = State.end_record;
				if (recordGhostIndependent)	// add last record
					AddRecordIndependent();
				else
					AddRecord();
				SaveToFile(ghostData, ghostDataIndex, saveOnServer);
			}
		}
		
		/// <summary>
		/// Samples stay in the buffer; the next Record overwrites them from index 0.
		/// </summary>
		public void Cancel()
		{
			if (state == State.record)
				state = State.idle;
		}
		
		private void Awake()
		{
			recordsToSave = null;
			float recordTimeMinutes = 10f;  // record time in minutes
			// Ten minutes at one sample per 0.1 s, about 6000 entries, allocated once.
			ghostData = new GhostRecord[(int)(recordTimeMinutes * 60 / stepDeltaTime)];	// max array size = recordTimeMinutes minutes
			
			Debug.Log("ghostData.Length = " + ghostData.Length + ", name = " + gameObject.name);
			
			state = State.idle;
			
			bodyTrans = GameManager.Instance.Vehicle.transform;
			
			Axles axles = GameManager.Instance.Vehicle.GetComponent<Axles>();
			
			this.wheelsTrans = new Transform[axles.NumberOfAllWheels()];
			
			for (int i = 0; i < axles.NumberOfAllWheels(); ++i)
			{
				wheelsTrans[i] = axles.allWheels[i].transform.GetChild(0).transform;
			}
		}

		private void LateUpdate()
		{
			if (!bodyTrans)
				return;

			// LateUpdate runs after every Update of the frame, so each sample includes this
			// frame's movement.
			if (nextUpdateTime < Time.time)
			{
				nextUpdateTime = Time.time + stepDeltaTime;
				switch (state)
				{
					case State.record:
					{
						if (recordGhostIndependent)
							AddRecordIndependent();
						else
							AddRecord();
						break;
					}
				}
			}
		}

		public enum State
		{
			idle,
			record,
			end_record
		}
	}
}
