// Stand-in for the AppOnboard ad SDK: records each call; a zone given at init has a presentation, shown when asked.
// EndPresentation (stand-in only) ends the shown one as the user would. It never answers by itself.
using System.Collections.Generic;

public class AppOnboard
{
	static AppOnboard _instance;
	public static AppOnboard Instance { get { if(_instance == null) _instance = new AppOnboard(); return _instance; } }

	public event System.Action<bool, bool> OnExperienceCompleted;
	public readonly List<string> Calls = new List<string>();
	public string ShownZone { get; private set; }
	readonly List<string> zones = new List<string>();

	public void InitWithAppIdZoneIds(string appId, string[] zoneIds)
	{
		Calls.Clear();
		Calls.Add("InitWithAppIdZoneIds(" + appId + "," + string.Join(",", zoneIds) + ")");
		zones.Clear();
		zones.AddRange(zoneIds);
		ShownZone = null;
	}

	public bool ShouldShowPresentationForZoneId(string zoneId)
	{
		Calls.Add("ShouldShowPresentationForZoneId(" + zoneId + ")");
		return ShownZone == null && zones.Contains(zoneId);
	}

	public void ShowPresentationForZoneId(string zoneId)
	{
		Calls.Add("ShowPresentationForZoneId(" + zoneId + ")");
		if(ShownZone == null && zones.Contains(zoneId))
		{
			ShownZone = zoneId;
		}
	}

	public bool EndPresentation(bool reachedEnd, bool visitedStore)
	{
		if(ShownZone == null)
		{
			return false;
		}
		ShownZone = null;
		if(OnExperienceCompleted != null)
		{
			OnExperienceCompleted(reachedEnd, visitedStore);
		}
		return true;
	}
}
