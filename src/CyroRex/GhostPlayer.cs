/*
 * Replays a recorded vehicle run as a ghost car. A GhostRecordsTable is loaded from GhostManager's
 * ".bin" content or passed in, then copied into ghostData, and Play puts the body on the first
 * record and starts the clock. On each Update while playing, GetRecord turns GameManager's elapsed
 * time, scaled by GhostManager's ghostSpeed, into a record index and a 0–1 fraction, and the body
 * and wheels are lerped between that record and the next. Playback stops in one of two ways. When
 * the index reaches the last two records, PlaybackEnded is raised and the game fails if it is
 * still Playing. When something on layer 15 hits the ghost, it is thrown upward and
 * FollowIndicator is told.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParkingGame;
using ParkingGame.Gameplay;
using UnityEngine;

namespace CyroRex
{
	// Plays recorded Ghost data
	public class GhostPlayer : MonoBehaviour
	{

		/// <summary>
		/// Raised from OnPlaybackStarted, after Play has put the body on the first record.
		/// </summary>
		public event Action PlaybackStarted;

		/// <summary>
		/// Raised only when GetRecord runs out of data; a layer-15 hit stops playback without
		/// raising it.
		/// </summary>
		public event Action PlaybackEnded;

		/// <summary>
		/// Moved on every playing frame; Play returns without starting if it is unset.
		/// </summary>
		public Transform	bodyTrans;
		/// <summary>
		/// Its length becomes wheelsCount in Awake. It must not exceed four, the size of the wheel
		/// rotation arrays, nor the wheel count of GameManager's vehicle, whose wheel poses are
		/// copied at load and at Play.
		/// </summary>
		public Transform[]	wheelsTrans;
		/// <summary>
		/// The end-game helper object copies this camera's pose on the first hit and follows its x
		/// and z afterwards.
		/// </summary>
		public Transform	cameraTransform;

		/// <summary>
		/// Its Data and Time drive the index search, while ghostData is the copy read for the
		/// poses.
		/// </summary>
		private GhostRecordsTable	loadedGhostData;
	
		private GhostRecord[]		ghostData;
		private int					ghostDataIndex = 0;

		public State	state = State.idle;

		/// <summary>
		/// True only from a successful Play until the data runs out or a layer-15 hit; Update does
		/// no interpolation while it is false.
		/// </summary>
		bool			play;

		// body | target position and rotation
		Vector3			currentTargetBodyPosition = Vector3.zero,
						nextTargetBodyPosition = Vector3.zero,
						prevTargetBodyPosition = Vector3.zero;

		Quaternion		currentTargetBodyRotation = new Quaternion(0, 0, 0, 1),
						nextTargetBodyRotation = new Quaternion(0, 0, 0, 1),
						prevTargetBodyRotation = new Quaternion(0, 0, 0, 1);

		Vector3			tempCameraPos;

		// 4 wheels | target rotation
		Quaternion[]	nextTargetWheelsRotation = 	{	new Quaternion(0, 0, 0, 1),
				                            			new Quaternion(0, 0, 0, 1),
				                            			new Quaternion(0, 0, 0, 1),
				                            			new Quaternion(0, 0, 0, 1)	};
		/// <summary>
		/// Per-wheel lerp endpoints, filled from the two wheel slots of the current and next
		/// record.
		/// </summary>
		Quaternion[]	prevTargetWheelsRotation = 	{	new Quaternion(0, 0, 0, 1),
				                            			new Quaternion(0, 0, 0, 1),
				                            			new Quaternion(0, 0, 0, 1),
				                            			new Quaternion(0, 0, 0, 1)	};

		/// <summary>
		/// Every wheel loop runs to this count.
		/// </summary>
		int				wheelsCount = 0;

		GhostRecord		currentGhostRecord;
		GhostRecord		nextGhostRecord;
		/// <summary>
		/// Lerp weight from the current record toward the next; set to 0 at the final records, so
		/// the ghost stands still.
		/// </summary>
		float			nextFrameProgress = 0;

		/// <summary>
		/// Set by LoadGhostData when no record has a FrameTime above zero; indices then come only
		/// from the even split in GetGhostDataIndex.
		/// </summary>
		bool			ghostDataWithoutFrameTime = false;

		float time;

		float deltaElapsed = 0f;
		/// <summary>
		/// Play resets this, so the first step GetRecord measures starts at the Play moment.
		/// </summary>
		float lastElapsed = 0f;

		/// <summary>
		/// How far the ghost clock has run ahead of (or behind) real elapsed time because of
		/// ghostSpeed; Play resets it to zero.
		/// </summary>
		float extraSpeedOffset = 0f;

		/// <summary>
		/// Set in Start when the scene holds a GhostTrigger; the ghost clock then counts from the
		/// Play call instead of from level start.
		/// </summary>
		bool hasLevelGhostTrigger = false;
		
		/// <summary>
		/// GameManager's elapsed time at the Play call.
		/// </summary>
		float elapsedTimeExtra = 0f;


		[HideInInspector]
		public GameObject	tempCameraTransform;
		/// <summary>
		/// Index divided by record count: 0 at the start, just under 1 near the end.
		/// </summary>
		public float ghostProgress;
		
		/// <summary>
		/// Stays as configured in the scene until SetGhostCarRigidbody turns on physics.
		/// </summary>
		public Rigidbody rigid;		
		public WaypointArrow waypointArrow;
		
		/// <summary>
		/// FindObjectOfType searches the scene once, so a GhostTrigger added later is not seen.
		/// </summary>
		void Start ()
		{
			if(FollowIndicator.Instance.carIndicator)
			{
				FollowIndicator.Instance.carIndicator.gameObject.SetActive(false);
			}
			
			var t = FindObjectOfType(typeof(GhostTrigger)) as GhostTrigger;
			if(t != null)
				hasLevelGhostTrigger = true;
		}

		/// <summary>
		/// Estimates the index by assuming records are evenly spaced over loadedGhostData.Time, and
		/// stores the remainder in nextFrameProgress. Example: with Time 20 s, 200 records and
		/// currentTime 5.05 s, progress is 0.2525 and val is 50.5, so the index is 50 and the
		/// fraction 0.5. A Time of zero gives index 0 and fraction 0. Progress of 1 or more gives
		/// the last index and leaves nextFrameProgress unchanged.
		/// </summary>
		private int GetGhostDataIndex(float currentTime)
		{
			if (loadedGhostData.Time == 0)
			{
				nextFrameProgress = 0f;
				return 0;
			}

			int res = loadedGhostData.Data.Length - 1;

			float progress = currentTime / loadedGhostData.Time;

			if(progress < 1)
			{
				float val = progress * loadedGhostData.Data.Length;
			
				res = (int)val;
				nextFrameProgress = val - res;
			}

			return res;
		}
	
		/// <summary>
		/// Fills the prev and next pose targets that Update lerps between, and ends playback when
		/// the data runs out.
		/// </summary>
		private void GetRecord ()
		{
			deltaElapsed = GameManager.Instance.ElapsedTime - lastElapsed;
			lastElapsed = GameManager.Instance.ElapsedTime;
			
			// Adds the step times ghostSpeed, minus the real step. With ghostSpeed 1.5 and a 0.1 s
			// step the offset grows by 0.05 s, so the ghost runs ahead; a ghostSpeed of 1 leaves
			// it unchanged.
			extraSpeedOffset += deltaElapsed * GhostManager.Instance.ghostSpeed - deltaElapsed;
			
			if(!hasLevelGhostTrigger)
			{
				time = GameManager.Instance.ElapsedTime + extraSpeedOffset;
			}
			else
			{
				time = GameManager.Instance.ElapsedTime - elapsedTimeExtra + extraSpeedOffset;
			}
			
			// When frame times exist, the even-split estimate is only a starting point for
			// GetFrameIndex.
			if(!ghostDataWithoutFrameTime)
				ghostDataIndex = GetFrameIndex(time, GetGhostDataIndex(time));
			else
				ghostDataIndex = GetGhostDataIndex(time);
		
			ghostProgress = (((float)ghostDataIndex)/ghostData.Length);
			
			// An out-of-range index leaves currentGhostRecord as an earlier frame set it.
			if(ghostDataIndex < ghostData.Length && ghostDataIndex >= 0)
			{
				currentGhostRecord = ghostData[ghostDataIndex];

				// Two records must follow the current one, so the last two are never shown as
				// current; reaching them ends playback.
				if ((ghostDataIndex + 2) < ghostData.Length)
				{				
					nextGhostRecord = ghostData[ghostDataIndex + 1];
					
					// The fraction is the share of the gap between the two frame times already
					// passed; FrameTimes 1.0 and 1.1 at time 1.03 give 0.3.
					if(!ghostDataWithoutFrameTime)
						nextFrameProgress = (time - currentGhostRecord.FrameTime) / (nextGhostRecord.FrameTime - currentGhostRecord.FrameTime);
						
				}
				else
				{	
					nextGhostRecord = null;
					nextFrameProgress = 0f;

					// Clearing play before the callback stops Update from calling GetRecord again,
					// so the end is reported once.
					if (play)
					{
						play = false;
						OnPlaybackEnded();
					}
				}
			}
				
			// body previous state			
			prevTargetBodyPosition.x = currentGhostRecord.BodyPosition_x;
			prevTargetBodyPosition.y = currentGhostRecord.BodyPosition_y;
			prevTargetBodyPosition.z = currentGhostRecord.BodyPosition_z;
			prevTargetBodyRotation.x = currentGhostRecord.BodyRotation_x;
			prevTargetBodyRotation.y = currentGhostRecord.BodyRotation_y;
			prevTargetBodyRotation.z = currentGhostRecord.BodyRotation_z;
			prevTargetBodyRotation.w = currentGhostRecord.BodyRotation_w;

			// wheels previous rotation
			for (int i = 0; i < (wheelsCount - 2); ++i)
			{
				// Wheels below index wheelsCount - 2 take record slot 0, and wheels from index 2
				// up take slot 1. With four wheels, wheels 0 and 1 use slot 0 and wheels 2 and 3
				// use slot 1, matching GhostRecorder, which stores wheels 0 and 2.
				prevTargetWheelsRotation[i].x = currentGhostRecord.WheelsRotations_x[0];
				prevTargetWheelsRotation[i].y = currentGhostRecord.WheelsRotations_y[0];
				prevTargetWheelsRotation[i].z = currentGhostRecord.WheelsRotations_z[0];
				prevTargetWheelsRotation[i].w = currentGhostRecord.WheelsRotations_w[0];
			}
			for (int i = 2; i < wheelsCount; ++i)
			{
				prevTargetWheelsRotation[i].x = currentGhostRecord.WheelsRotations_x[1];
				prevTargetWheelsRotation[i].y = currentGhostRecord.WheelsRotations_y[1];
				prevTargetWheelsRotation[i].z = currentGhostRecord.WheelsRotations_z[1];
				prevTargetWheelsRotation[i].w = currentGhostRecord.WheelsRotations_w[1];
			}
			
			// next state
			if (nextGhostRecord != null)
			{				
				// body next state
				nextTargetBodyPosition.x = nextGhostRecord.BodyPosition_x;
				nextTargetBodyPosition.y = nextGhostRecord.BodyPosition_y;
				nextTargetBodyPosition.z = nextGhostRecord.BodyPosition_z;
				nextTargetBodyRotation.x = nextGhostRecord.BodyRotation_x;
				nextTargetBodyRotation.y = nextGhostRecord.BodyRotation_y;
				nextTargetBodyRotation.z = nextGhostRecord.BodyRotation_z;
				nextTargetBodyRotation.w = nextGhostRecord.BodyRotation_w;

				// wheels next rotation
				for (int i = 0; i < wheelsCount - 2; ++i)
				{
					nextTargetWheelsRotation[i].x = nextGhostRecord.WheelsRotations_x[0];
					nextTargetWheelsRotation[i].y = nextGhostRecord.WheelsRotations_y[0];
					nextTargetWheelsRotation[i].z = nextGhostRecord.WheelsRotations_z[0];
					nextTargetWheelsRotation[i].w = nextGhostRecord.WheelsRotations_w[0];
				}
				for (int i = 2; i < wheelsCount; ++i)
				{
					nextTargetWheelsRotation[i].x = nextGhostRecord.WheelsRotations_x[1];
					nextTargetWheelsRotation[i].y = nextGhostRecord.WheelsRotations_y[1];
					nextTargetWheelsRotation[i].z = nextGhostRecord.WheelsRotations_z[1];
					nextTargetWheelsRotation[i].w = nextGhostRecord.WheelsRotations_w[1];
				}
				
			}
			else	// next state = current state => don't interpole results
			{ 
				// With next equal to prev, every Lerp returns the current record's pose whatever
				// the fraction.
				nextTargetBodyPosition = prevTargetBodyPosition;
				nextTargetBodyRotation = prevTargetBodyRotation;
				
				for (int i = 0; i < wheelsCount; ++i)
					nextTargetWheelsRotation[i] = prevTargetWheelsRotation[i];
			}
		}
	
		/// <summary>
		/// Steps from the clamped estimate to the record whose FrameTime is at or just below
		/// frameTime. Example: with FrameTimes 0, 0.1, 0.2, 0.3 and frameTime 0.25, estimate 1
		/// walks forward to index 3 (the first time not below 0.25) and then back one to 2, while
		/// estimate 3 walks back to 2. The backward walk stops at 0, and the forward walk stops at
		/// the last index before stepping back one.
		/// </summary>
		protected int GetFrameIndex(float frameTime, int aproximateFrameIndex)
		{
			if (aproximateFrameIndex >= loadedGhostData.Data.Length)  // FIX overeating
				return loadedGhostData.Data.Length - 1;
			else if (aproximateFrameIndex < 0)  // FIX undereating
				aproximateFrameIndex = 0;

			GhostRecord record = loadedGhostData.Data[aproximateFrameIndex];
			if (frameTime == record.FrameTime)
				return aproximateFrameIndex;

			int index = aproximateFrameIndex;

			if (record.FrameTime > frameTime)
			{
				int cyclecontrol = 0;
				int prevIndex = aproximateFrameIndex;
				while (index > 0 && record.FrameTime > frameTime)
				{
					index--;
					record = loadedGhostData.Data[index];

					if (Mathf.Abs(frameTime - loadedGhostData.Data[prevIndex].FrameTime) > Mathf.Abs(frameTime - record.FrameTime) || frameTime < loadedGhostData.Data[prevIndex].FrameTime)
					{
						prevIndex = index;
					}

					cyclecontrol++;

					if (cyclecontrol > loadedGhostData.Data.Length) // Защита от вылета цикла за пределы массива
					{
						index = prevIndex;
						break;
					}
				}
			}
			else
			{

				int cyclecontrol = 0;
				int prevIndex = aproximateFrameIndex;
				while (index < loadedGhostData.Data.Length - 1 && record.FrameTime < frameTime)
				{
					index++;
					record = loadedGhostData.Data[index];

					if (Mathf.Abs(frameTime - loadedGhostData.Data[prevIndex].FrameTime) > Mathf.Abs(frameTime - record.FrameTime))
					{
						prevIndex = index;
					}

					cyclecontrol++;

					if (cyclecontrol > loadedGhostData.Data.Length) // Защита от вылета цикла за пределы массива
					{
						index = prevIndex;
						break;
					}
				}

				// The step back is skipped only when the cycle limit ended the walk, since
				// prevIndex is then already the closest record.
				if (cyclecontrol < loadedGhostData.Data.Length)
					index--;
			}
			return index;
		}

		/// <summary>
		/// Returns null when GhostManager gives no ".bin" content; otherwise the project's
		/// Serializer rebuilds the table.
		/// </summary>
		public GhostRecordsTable Load()
		{
			var fileContent = GhostManager.Instance.LoadFromFile(".bin");

			if (fileContent == null)
				return null;

			return Serializer.Deserialize<GhostRecordsTable>(fileContent);
		}

		/// <summary>
		/// On false, ghostData and the current poses are left as they were.
		/// </summary>
		public bool LoadGhostDataFile()
		{	
			loadedGhostData = Load();

			if (loadedGhostData == null)
				return false;

			LoadGhostData(loadedGhostData);
			return true;
		}
		
		/// <summary>
		/// Copies Count records and poses the body on record 0, taking the next targets from record
		/// 1, or from record 0 when there is only one. An empty table changes only the frame-time
		/// flag and the copy.
		/// </summary>
		public void LoadGhostData(GhostRecordsTable ghostRecordTable)
		{
			if(ghostRecordTable == null)
				return;
			
			ghostDataWithoutFrameTime = true;
				for(int _i = 0; _i < ghostRecordTable.Data.Length; _i ++)
				{
					if(ghostRecordTable.Data[_i].FrameTime > 0)
					{
						ghostDataWithoutFrameTime = false;
						break;
					}
				}				
			
			loadedGhostData = ghostRecordTable;
			
			// The copy size comes from Count, and the loop reads Data only up to that count.
			this.ghostData = new GhostRecord[ghostRecordTable.Count];
			
			for (int i = 0; i < ghostData.Length; i++)
			{
				this.ghostData[i] = ghostRecordTable.Data[i];	
			}
			
			if (ghostData.Length > 0)
			{
				GhostRecord next = ghostData.Length > 1 ? ghostData[1] : ghostData[0];
				// position
				currentTargetBodyPosition = new Vector3(ghostData[0].BodyPosition_x, ghostData[0].BodyPosition_y, ghostData[0].BodyPosition_z);
				nextTargetBodyPosition = new Vector3(next.BodyPosition_x, next.BodyPosition_y, next.BodyPosition_z);
				bodyTrans.position = currentTargetBodyPosition;
				
				// rotation
				currentTargetBodyRotation = new Quaternion(ghostData[0].BodyRotation_x, ghostData[0].BodyRotation_y, ghostData[0].BodyRotation_z, ghostData[0].BodyRotation_w);
				nextTargetBodyRotation = new Quaternion(next.BodyRotation_x, next.BodyRotation_y, next.BodyRotation_z, next.BodyRotation_w);
				bodyTrans.rotation = currentTargetBodyRotation;
				
				// wheels rotation 
				for (int i = 0; i < wheelsCount; ++i)
					wheelsTrans[i].localRotation = GameManager.Instance.Vehicle.GetComponent<Axles>().allWheels[i].transform.GetChild(0).localRotation;
				
				// Previous State
				prevTargetBodyPosition = currentTargetBodyPosition;
				prevTargetBodyRotation = currentTargetBodyRotation;
			}
		}
		
		/// <summary>
		/// Resets the per-run GhostManager flags and the hit state, loads the file if nothing is
		/// loaded, and starts playback only when there is a body transform and at least one record.
		/// </summary>
		public void Play()
		{
			GhostManager.Instance.ghostColliderIsReady = false;
			GhostManager.Instance.gameHasEnded = false;
			
			GhostManager.Instance.ghostPlayerIsHitted = false;
			
			collisonCount = 0;
			
			isGameFinish = false;
			
			if (ghostData == null)
			{
				LoadGhostDataFile();
			}
			if (ghostData == null || bodyTrans == null)
				return;
				
			if(ghostData.Length > 0)
			{
				bodyTrans.position = new Vector3(ghostData[0].BodyPosition_x, ghostData[0].BodyPosition_y, ghostData[0].BodyPosition_z);
				bodyTrans.rotation = new Quaternion(ghostData[0].BodyRotation_x,ghostData[0].BodyRotation_y, ghostData[0].BodyRotation_z, ghostData[0].BodyRotation_w);
				
				for (int i = 0; i < wheelsCount; ++i)
				{
					this.wheelsTrans[i].localRotation = GameManager.Instance.Vehicle.GetComponent<Axles>().allWheels[i].transform.GetChild(0).localRotation;
				}
				
				this.play = true;
				this.state = State.play;
	
				// Playback Started notification
				OnPlaybackStarted();
			}
			// Runs even with empty data. It sets the clock origin, so with a GhostTrigger in the
			// scene the time starts from zero at this call.
			elapsedTimeExtra = GameManager.Instance.ElapsedTime;
			lastElapsed = GameManager.Instance.ElapsedTime;
			extraSpeedOffset = 0f;
		}

		private void Awake()
		{
			state = State.idle;
			// wheelsCount is fixed here, before any wheel loop in LoadGhostData or Play.
			wheelsCount = wheelsTrans.Length;
		
			// StartCoroutine runs only up to the first WaitForSeconds, so rigid is assigned below
			// before the coroutine reads it.
			StartCoroutine(SetGhostCarRigidbody());
		
			rigid = gameObject.GetComponent<Rigidbody> ();
			
			GhostManager.Instance.ghostColliderIsReady = false;
		}
		
		/// <summary>
		/// After three seconds, unless GhostManager already reports the collider ready, makes the
		/// rigidbody dynamic with gravity and sets that flag.
		/// </summary>
		IEnumerator SetGhostCarRigidbody()
		{
			yield return new WaitForSeconds(3f);
			
			if(!GhostManager.Instance.ghostColliderIsReady)
			{
				rigid.isKinematic = false;
				rigid.useGravity = true;
				GhostManager.Instance.ghostColliderIsReady = true;
			}
		}
		
		
		
	
		/// <summary>
		/// Interpolation runs only while play is set and the game is Playing or GameStateRecorder
		/// is rewinding; otherwise the ghost holds its last pose.
		/// </summary>
		void Update()
		{
			if (this.play)
			{
				if (GameManager.Instance.GameState == GameState.Playing || GameStateRecorder.Instance.State == GameStateRecorder.RecorderState.Rewinding)
				{
					GetRecord();
					
					if(!getLastGhostPosition)
					{
						// Runs on the first playing frame; with a nonzero Time the full duration
						// maps to the last index.
						ghostDataLastIndex = GetGhostDataIndex(loadedGhostData.Time);
						getLastGhostPosition = true;
					}
					
					// Vector3.Lerp and Quaternion.Lerp clamp nextFrameProgress to 0..1.
					bodyTrans.position = Vector3.Lerp(prevTargetBodyPosition, nextTargetBodyPosition, nextFrameProgress);
					bodyTrans.rotation = Quaternion.Lerp(prevTargetBodyRotation, nextTargetBodyRotation, nextFrameProgress);
					
					for (int i = 0; i < wheelsCount; ++i)
						wheelsTrans[i].localRotation = Quaternion.Lerp(prevTargetWheelsRotation[i], nextTargetWheelsRotation[i], nextFrameProgress);
					
				}
			}
			
			if(isGameFinish)
			{
				if(tempCameraTransform != null)
				{
					// The helper takes the camera's x and z but keeps its own y, so after the hit
					// it follows the camera at a fixed height.
					tempCameraPos = cameraTransform.position;
					tempCameraPos.y = tempCameraTransform.transform.position.y;
					
					tempCameraTransform.transform.position = tempCameraPos;
				}			
			}
			
			if(play)
			{
				if(GhostManager.Instance.ghostPlayerIsHitted)
				{
					SetExplosionPosition();
				}
			}
		}
		
		/// <summary>
		/// The helper is created at scene root, outside this object, so it has to be destroyed
		/// here.
		/// </summary>
		void OnDestroy()
		{
			if(tempCameraTransform != null)
				Destroy(tempCameraTransform);
		}
		
	#region EXPLOSION
		/// <summary>
		/// Counts layer-15 hits since Play; only the first 11 apply forces.
		/// </summary>
		int collisonCount=0;
		
		/// <summary>
		/// A layer-15 hit stops playback and pushes both the ghost and the player's vehicle upward,
		/// in proportion to the other body's speed. Example: hitForceValue 1 and a speed of 8 give
		/// (0, 8, 0) at the first contact point, applied again at the centre when the ghost is
		/// below y 2. Only the first hit after Play sets the finish state, creates the camera
		/// helper and calls FollowIndicator.GhostCatched.
		/// </summary>
		void OnCollisionEnter(Collision coll)
		{
			if(coll.gameObject.layer == 15 && collisonCount < 11)
			{
				play = false;
				
				collisonCount++;

				hitforce = Vector3.up * Mathf.Abs(hitForceValue * (coll.rigidbody.velocity.magnitude));
			
				rigid.AddForceAtPosition(hitforce, coll.contacts[0].point, forceMode);
				
				if(transform.position.y < 2)
				{
					rigid.AddForce(hitforce, forceMode);
				}
				
				if(GameManager.Instance.Vehicle != null)
					GameManager.Instance.Vehicle.Rigidbody.AddForceAtPosition(Vector3.up * hitForceValue  * coll.rigidbody.velocity.magnitude, coll.contacts[0].point, forceMode);
			
				
				if(!isGameFinish)
				{				
					GhostManager.Instance.ghostPlayerIsHitted = true;
					
					isGameFinish = true;

					LoadEndGameCamera();
					
					ExplosionSystem();
					
					FollowIndicator.Instance.GhostCatched();
				}
			}
		}
		
		/// <summary>
		/// Multiplies the other body's speed to get the upward hit force, applied with forceMode.
		/// </summary>
		public float hitForceValue=1;
		public ForceMode forceMode = ForceMode.Impulse;
		
		/// <summary>
		/// Set by the first qualifying hit and cleared by Play; while it is set, Update keeps the
		/// camera helper following.
		/// </summary>
		bool isGameFinish;
		
		/// <summary>
		/// Never cleared, so the last-index lookup runs once per component.
		/// </summary>
		bool getLastGhostPosition;
		
		int ghostDataLastIndex = 0;
		
		Vector3 hitforce;
		
		
		void SetExplosionPosition()
		{
		}
		
		
		void ExplosionSystem()
		{
		}
		#endregion
		
		
		/// <summary>
		/// Replaces any earlier helper with an empty object at the camera's position and rotation.
		/// The template made with new GameObject is destroyed right after cloning, so only the
		/// renamed clone remains.
		/// </summary>
		void LoadEndGameCamera()
		{
			if(tempCameraTransform != null)
				Destroy(tempCameraTransform);
			GameObject original = new GameObject();
			tempCameraTransform = Instantiate(original
			, cameraTransform.position, cameraTransform.rotation) as GameObject;
			Destroy(original);
			tempCameraTransform.name = "__cameraTransform";
		}

		/// <summary>
		/// The tag match sets the public flag, and this class never clears it.
		/// </summary>
		void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.tag == "EnableSlowingDownOfGhost")
			{
				isSlowingDownOfGhostEnable = true;
			}
		}
		
		public bool isSlowingDownOfGhostEnable;
		
		/// <summary>
		/// Subscribers are called before the indicator is shown.
		/// </summary>
		void OnPlaybackStarted()
		{
			if (PlaybackStarted != null)
				PlaybackStarted();
			
			if(FollowIndicator.Instance.carIndicator)
			{
				FollowIndicator.Instance.carIndicator.gameObject.SetActive(true);
			}
		}
		
		
		
		/// <summary>
		/// Disables the indicator's world target and hides it, ends the run as GameResult.Failed
		/// only while the game is still Playing, then raises PlaybackEnded.
		/// </summary>
		void OnPlaybackEnded()
		{
			if(FollowIndicator.Instance.carIndicator)
				FollowIndicator.Instance.carIndicator.DisableWorldTarget();
			
			if(FollowIndicator.Instance.carIndicator)
			{
				FollowIndicator.Instance.carIndicator.gameObject.SetActive(false);
			}
			Debug.Log(">>>>>>>>>> GameManager.Instance.GameState: " + GameManager.Instance.GameState);
			if (GameManager.Instance.GameState == GameState.Playing)
			{
				GameManager.Instance.PlayEndGameAnimation(GameResult.Failed);
			}
			
			Debug.LogWarning ("-----> GHOST STOPPED <-----");
			
			if (PlaybackEnded != null)
				PlaybackEnded();
		}

		public enum State
		{
			idle,
			play,
			finish
		}
	}
}
