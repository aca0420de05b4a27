// Stand-in for the Valvitix banners plugin (prefab "PluginManager/ValvitixBannerAll"): records each call; device type from SystemInfo.
// CloseFullScreen (stand-in only) closes the shown full-screen ad as the user would. It never answers by itself.
using System.Collections.Generic;
using UnityEngine;

public class ValvitixBanner : MonoBehaviour
{
	public enum InterestitialProvider { whatever }
	public enum DeviceType { IPHONE, IPAD2, IPAD3 }

	static ValvitixBanner _instance;
	public static ValvitixBanner Instance { get { if(_instance == null) _instance = FindObjectOfType<ValvitixBanner>(); return _instance; } }

	public event System.Action EndOfFullscreenAdEvent;
	public InterestitialProvider interestitialProvider;
	public DeviceType actDeviceType;
	public bool isFullScreenShown { get; private set; }
	public readonly List<string> Calls = new List<string>();

	void Awake()
	{
		string model = SystemInfo.deviceModel ?? string.Empty;
		actDeviceType = model.StartsWith("iPad1,") || model.StartsWith("iPad2,") ? DeviceType.IPAD2 : model.StartsWith("iPad") ? DeviceType.IPAD3 : DeviceType.IPHONE;
	}

	public void ShowFullScreen()
	{
		Calls.Add("ShowFullScreen(" + interestitialProvider + ")");
		isFullScreenShown = true;
	}

	public void ShowSmallBannerWithSpecificPosition(float x, float y, float width, float height)
	{
		Calls.Add("ShowSmallBannerWithSpecificPosition(" + x + "," + y + "," + width + "," + height + ")");
	}

	public void HideSmallBanner()
	{
		Calls.Add("HideSmallBanner()");
	}

	public bool CloseFullScreen()
	{
		if(!isFullScreenShown)
		{
			return false;
		}
		isFullScreenShown = false;
		if(EndOfFullscreenAdEvent != null)
		{
			EndOfFullscreenAdEvent();
		}
		return true;
	}
}
