// Stand-in for the AerServ ad SDK: records each call and keeps each placement's callback; InitSdk starts a fresh session.
// Deliver (stand-in only) sends an event code to a placement, as the network would. It never answers by itself.
using System.Collections.Generic;

namespace AerServ
{
	public delegate void OnAerServEvent(int eventType, string args);

	public static class SDK
	{
		public static readonly List<string> Calls = new List<string>();
		static readonly Dictionary<string, OnAerServEvent> callbacks = new Dictionary<string, OnAerServEvent>();
		static string bannerPlc;

		public static void InitSdk(string appId)
		{
			Calls.Clear();
			callbacks.Clear();
			bannerPlc = null;
			Calls.Add("InitSdk(" + appId + ")");
		}

		public static void ShowBanner(string plc, int width, int height, int topCenter, OnAerServEvent callback)
		{
			Calls.Add("ShowBanner(" + plc + "," + width + "," + height + "," + topCenter + ")");
			bannerPlc = plc;
			callbacks[plc] = callback;
		}

		public static void KillBanner()
		{
			Calls.Add("KillBanner()");
			if(bannerPlc != null)
			{
				callbacks.Remove(bannerPlc);
				bannerPlc = null;
			}
		}

		public static void LoadInterstitial(string plc, OnAerServEvent callback)
		{
			Calls.Add("LoadInterstitial(" + plc + ")");
			callbacks[plc] = callback;
		}

		public static void PreloadInterstitial(string plc, OnAerServEvent callback)
		{
			Calls.Add("PreloadInterstitial(" + plc + ")");
			callbacks[plc] = callback;
		}

		public static void ShowInterstitialForPlc(string plc)
		{
			Calls.Add("ShowInterstitialForPlc(" + plc + ")");
		}

		public static bool Deliver(string plc, int eventType)
		{
			OnAerServEvent callback;
			if(!callbacks.TryGetValue(plc, out callback))
			{
				return false;
			}
			callback(eventType, "");
			return true;
		}
	}
}
