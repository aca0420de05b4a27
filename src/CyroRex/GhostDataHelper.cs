using UnityEngine;

namespace CyroRex
{
	//This class helps to recover some variables (only visual).
	//It is useful when reloading a scene at the editor and changing some properties that are not visible when playing a game.
	[ExecuteInEditMode]
public class GhostDataHelper : MonoBehaviour {
		/// <summary>
		/// Plain inspector fields only; nothing in this class reads or writes them.
		/// </summary>
		public bool save;
		public TextAsset asset;
		public GhostRecordsTable container;
	public int level;
	public VehicleType vehicle;
	public GameMode gameMode;
}
}
