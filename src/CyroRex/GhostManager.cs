using UnityEngine;
using System.IO;
using ParkingGame.Gameplay;
using Settings;
using CyroRex;
using ParkingGame.UI;
namespace CyroRex
{
	//This class manages saving, loading ghost 
	public class GhostManager : MonoBehaviour {

		/// <summary>
		/// Filled lazily by Instance. Once the object is destroyed, Unity's null check makes the
		/// next access search the scene again.
		/// </summary>
		static GhostManager _instance;

		//Event called when ghost is saved
		public event System.Action GhostSaved;
		//Event called when ghost data is loaded
		public event System.Action GhostLoaded;

		GhostRecorder currentGhostRecorder;
		public GhostPlayer _ghostCar;

		//Should a player data be recorded during a level?
		public bool recordGhost; 
		//Should it be recorded even when the level is not started?
		public bool recordGhostIndependent;
		//Should data be recorded automatically from the level start?
		public bool recordOnStart;
		//Should ghost car replay its data when level started?
		public bool playOnStart;
		//Should the data be saved when the level finishes?
		public bool saveOnGameFinish;
		//If we want to include level a specific data. i. e. with this flag =true we can save & load as a different file when loaded at same level
		public bool includeLvlSpecificData = true;
		//The speed of the ghost.
		[HideInInspector]
		public float ghostSpeed = 1f; 
	
		//How far should we drive in order to speed up the ghost car?
		public float ghostSpeedUpDistance = 30f;

		[HideInInspector]
		public bool ghostColliderIsReady; 

		[HideInInspector]
		public bool gameHasEnded;
		
		//The prefix of the ghost
		string ghostPrefabPrefix = "Ghosts/Ghost_";

		//Should we load the ghost data from resources folder at the start?
		public bool loadGhostAssetOnStart;

		[HideInInspector]
		public bool ghostPlayerIsHitted;

		public static GhostManager Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = FindObjectOfType(typeof(GhostManager)) as GhostManager;
				}
				return _instance;
			}
		}

		public GhostPlayer ghostCar
		{
			get
			{
				return _ghostCar;
			}
		}

		public bool IsLoaded { get; private set; }

		void Awake()
		{
			// GameManager.Instance must already exist when this Awake runs, or these subscriptions
			// throw.
			GameManager.Instance.GameStarted += HandleGameStarted;
			GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
			// With an end-game animation, finishing is handled when it completes or is cancelled
			// rather than on GameFinished, so saving waits for the animation.
			if(ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation != null)
			{
				ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation.AnimationFinished += HandleGameFinished;
				ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation.AnimationCanceled += HandleGameFinished;
			}
			else
			{
				GameManager.Instance.GameFinished += HandleGameFinished;
			}
		}

		void OnDestroy()
		{
			// A static event keeps a reference to this object, so it has to be detached even when
			// GameManager is gone.
			ServerConnect.FailedWhenConnectingWithServer -= HandleFailedWhenConnectingWithServer;
			if(ParkingGame.Gameplay.GameManager.Instance)
			{
				ParkingGame.Gameplay.GameManager.Instance.GameStarted -= HandleGameStarted;
				ParkingGame.Gameplay.GameManager.Instance.GameFinished -= HandleGameFinished;
				ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
				if(ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation != null)
				{
					ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation.AnimationFinished -= HandleGameFinished;
					ParkingGame.Gameplay.GameManager.Instance.EndGameAnimation.AnimationCanceled -= HandleGameFinished;
				}
			}
		}
		
		//Loads the ghost data and spawns a new ghost car.
		private void HandleVehicleLoaded ()
		{
			// Every vehicle load replaces the previous ghost and recorder, so a reload never
			// leaves two of either.
			if(_ghostCar)
			{
				DestroyCurrentGhost();
				_ghostCar = null;
			}
			if(currentGhostRecorder)
				Destroy(currentGhostRecorder);

			FollowIndicator.Instance.carIndicator.DisableWorldTarget();

			GhostLevelElement levelElement = (GhostLevelElement)FindObjectOfType(typeof(GhostLevelElement));

			GameObject ghost = null;
			ghostPlayerIsHitted = false;
			// With a level element, the prefab spawns at its own stored pose. Otherwise it spawns
			// at the vehicle's pose. Any failure, including a missing prefab, is logged and leaves
			// ghost null.
			if(levelElement || loadGhostAssetOnStart)
			{
				try
				{
					var pos = ParkingGame.Gameplay.GameManager.Instance.Vehicle.transform;
					if(levelElement != null)
						ghost = Instantiate(Resources.Load(this.ghostPrefabPrefix + Settings.GameSettings.Instance.levelSettings.VehicleType.ToString())) as GameObject ;
					
					if(ghost == null)
					{
						ghost = Instantiate(Resources.Load(this.ghostPrefabPrefix + Settings.GameSettings.Instance.levelSettings.VehicleType.ToString()), pos.position, pos.rotation) as GameObject;
					}
					
					Debug.LogWarning("GHOST ASSET !!! " + ghost.name);
				}
				catch(System.Exception ex)
				{
					Debug.LogWarning("GHOST ASSET NOT FOUND!!! " + ex);
				}
			}
			//Adding component ghost recorder if specified
			if((levelElement != null && levelElement.recordGhostData) || recordOnStart || recordGhost)
				currentGhostRecorder = ParkingGame.Gameplay.GameManager.Instance.Vehicle.gameObject.AddComponent<GhostRecorder>();

			if(ghost != null)
			{

				_ghostCar = ghost.GetComponentInChildren<GhostPlayer>();
				FollowIndicator.Instance.carIndicator.worldTarget = _ghostCar.transform;
				// GhostLoaded listeners run and IsLoaded becomes true before the data file is
				// read. IsLoaded is never reset in this class.
				OnGhostLoaded();
				_ghostCar.LoadGhostDataFile();
				
				// A delay of zero or less leaves starting to HandleGameStarted or a GhostTrigger.
				if(levelElement != null && levelElement.delayStart > 0)
				{
					PlayGhost(levelElement.delayStart);
				}
			}
		}

		/// <summary>
		/// If recording is started this event is fired when the level has ended.
		/// If the level is successfully finished, ghost features are saved.
		/// </summary>
		private void HandleGameFinished ()
		{
			if(saveOnGameFinish && currentGhostRecorder)
			{			
				ParkingGame.Scoring.LevelScoreData saveData = ParkingGame.Gameplay.GameManager.Instance.CurrentScoreData;
				
				// A win always saves. A loss saves only while no positive best time exists, so a
				// failed run is kept only for a level not yet beaten.
				if(ParkingGame.Gameplay.GameManager.Instance.GameResult == ParkingGame.Scoring.LevelEndStatus.WIN)
				{
					Debug.Log("LEVEL COMPLETED - SAVING BEST SCORE");
					currentGhostRecorder.Save(); 
				}
				else if(saveData.TimeBest <= 0)
				{
					Debug.Log("LEVEL FAILED - SAVING FAILED GHOST");
					currentGhostRecorder.Save(); 
				}
				
			}

			ghostPlayerIsHitted = false;
		}

		//When the game is started for the first time and if a ghost player is existing on the scene, recording and playing is started.
		private void HandleGameStarted ()
		{
			
			if(currentGhostRecorder && recordOnStart)
			{
				currentGhostRecorder.Record(recordGhostIndependent);
			}

			// The inspector value of playOnStart is overwritten on every start: any GhostTrigger
			// in the scene turns automatic play off.
			GhostTrigger ghostTrigger = FindObjectOfType<GhostTrigger>();
			if(ghostTrigger != null)
				playOnStart = false;
			else
				playOnStart = true;

			if(_ghostCar)
			{
				GhostTrigger trigger = (GhostTrigger)FindObjectOfType(typeof(GhostTrigger));
				if(trigger==null){
				if(playOnStart)
				{
					_ghostCar.Play();
				}
				}
			}
		}
	
		/// <summary>
		/// Plays the ghost record. In some cases when it is used, ghost should run with a delay.
		/// </summary>
		public void PlayGhost(float delay)
		{
			if(_ghostCar)
			{
				if(_ghostCar.state == GhostPlayer.State.idle)
				{
					// Play is invoked by name, so renaming it on GhostPlayer breaks this without a
					// compile error. Only an idle ghost gets scheduled.
					_ghostCar.Invoke("Play", delay);
				}
			}
			
		}
		
		public void PlayGhost()
		{
			this.PlayGhost(0);
		}
		
		static string docsPath
		{
			get{
				// Save creates this folder on demand.
				return Application.persistentDataPath + "/Ghosts/";
			}
		}
		
		/// <summary>
		/// Filename when saving a ghost.
		/// </summary>
		string filename
		{
			get
			{
				// The names look like "ghost_Normal_<GameMode>_<VehicleType>_<LevelName>" or
				// "ghost_<GameMode>_<LevelName>". In the second form all vehicles share one file
				// per mode and level.
				if(includeLvlSpecificData)
					return "ghost_"+GameDifficulty.Normal + "_" + Settings.GameSettings.Instance.levelSettings.GameMode + "_" +
					Settings.GameSettings.Instance.levelSettings.VehicleType + "_" + Settings.GameSettings.Instance.levelSettings.LevelName; 
				else
					return "ghost_"+Settings.GameSettings.Instance.levelSettings.GameMode + "_" +Settings.GameSettings.Instance.levelSettings.LevelName; 
			}
		}

		//This function saves data and, if requested, sends it to the server.
        public void Save(byte[] dataToSave, string fileExtension, bool saveOnServer)
        {
			Debug.Log(docsPath + filename + fileExtension);

			if(!Directory.Exists(docsPath))
			{
				Directory.CreateDirectory(docsPath);
			}

			// This overwrites any earlier file with the same name.
			File.WriteAllBytes(docsPath+filename + fileExtension, dataToSave);


			if(saveOnServer)
			{
                // Removing before adding keeps exactly one subscription, however many uploads are
                // made.
                ServerConnect.FailedWhenConnectingWithServer -= HandleFailedWhenConnectingWithServer;
                ServerConnect.FailedWhenConnectingWithServer += HandleFailedWhenConnectingWithServer;
				ServerConnect.UploadFile(docsPath, filename, fileExtension, "application/bin");
			}

            OnGhostSaved();
        
		
		
			Debug.Log("=-->FILE SAVED<--=");
		}

        private void HandleFailedWhenConnectingWithServer(string obj)
        {
            Debug.LogWarning("Error while uploading data " + obj);
        }
		
		//Loads the data  from a file or from resources folder
		public byte[] LoadFromFile(string fileExtension)
		{
			GhostLevelElement levelElement = (GhostLevelElement)FindObjectOfType(typeof(GhostLevelElement));
			
			// Here only the bundled TextAsset is read, and fileExtension is ignored. The
			// persistent file is used only when there is no level element and
			// loadGhostAssetOnStart is false. The method returns null when nothing is found.
			if(levelElement != null || loadGhostAssetOnStart)
			{
				TextAsset text = Resources.Load("Ghosts/GhostsFiles/"+ filename) as TextAsset;
				if(text != null)
				{
					return text.bytes;
				}

				Debug.Log("File: Ghosts/GhostsFiles/"+ filename + " not exist!");
				return null;
			}
			else
			{
				if(!File.Exists(docsPath + filename + fileExtension))
				{
					Debug.Log("File: " + docsPath + filename + fileExtension + " not exist!");
					return null;	
				}
				
				return File.ReadAllBytes(docsPath + filename + fileExtension);
			}
			
		}

		public void LoadGhost(VehicleType vehicleType, GhostRecordsTable recordsTable)
		{
			// The old ghost is destroyed even if the new prefab then fails to load.
			this.DestroyCurrentGhost();

			string ghostName = ghostPrefabPrefix + vehicleType;
			Object prfb = Resources.Load(ghostName);
			if(prfb != null)
			{

				GameObject instance = Instantiate(prfb) as GameObject;
				GhostPlayer ghostPlayer = instance.GetComponentInChildren<GhostPlayer>();
				ghostPlayer.LoadGhostData(recordsTable);
				this._ghostCar = ghostPlayer;
			}
			else
			{
				Debug.LogWarning("Unable to load ghost for " + vehicleType);
			}
		}
		
		/// <summary>
		/// Destroys the current ghost player.
		/// </summary>
		public void DestroyCurrentGhost()
		{
			// GhostPlayer may sit on a child of the spawned prefab, so the parent is destroyed to
			// remove the whole ghost. The field itself is not cleared here.
			if(this._ghostCar != null)
			{
				GameObject toDestroy;
				if(this._ghostCar.transform.parent != null)
					toDestroy = this._ghostCar.transform.parent.gameObject;
				else
					toDestroy = this._ghostCar.gameObject;
				
				Destroy(toDestroy);
			}
		}
		
		public GhostRecordsTable GetRecordedGhost()
		{
			// Returns null in a level where no recorder was attached.
			if(currentGhostRecorder != null)
			{
				return currentGhostRecorder.GetGhostSavedData();
			}
			return null;
		}

        private void OnGhostSaved()
        {
            if (this.GhostSaved != null)
            {
                GhostSaved();
            }
        }

        private void OnGhostLoaded()
        {
            this.IsLoaded = true;
            if (this.GhostLoaded != null)
                GhostLoaded();
        }
	}

}
