/*
 * Keeps four ghost settings of a level element in step with its parameter dictionary. Loading
 * casts each keyed entry back into its field, and saving writes the fields under the same keys,
 * creating the dictionary first if none exists.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame.Levels;
using ParkingGame;


namespace CyroRex
{
	//This element determines if player data should be recorded for using in future with a "ghost" car.
	public class GhostLevelElement : LevelElement{

		public string ghostAssetToLoad;
		public bool loadGhostFileFromResources;
		public bool recordGhostData;
		public float delayStart;

	#region implemented abstract members of LevelElement

		protected override void ElementParametersLoaded ()
		{
			base.ElementParametersLoaded ();

			// Every key must be present and hold a value of the exact type, because a missing key
			// or a mismatched type makes these casts throw.
			this.ghostAssetToLoad = (string)elementParameters["ghostAssetToLoad"];
			this.recordGhostData = (bool)elementParameters["recordGhostData"];
			this.loadGhostFileFromResources = (bool)elementParameters["loadGhostFileFromResources"];
			this.delayStart = (float)elementParameters["delayStart"];
		}

		protected override void ElementParametersSaving ()
		{
			base.ElementParametersSaving ();

			if(elementParameters == null)
			{
				elementParameters = new Dictionary<object, object>();
			}

			elementParameters["ghostAssetToLoad"] = this.ghostAssetToLoad;
			elementParameters["recordGhostData"] = this.recordGhostData;
			elementParameters["loadGhostFileFromResources"] = this.loadGhostFileFromResources;
			elementParameters["delayStart"] = delayStart;

		}

	#endregion
	}
}
