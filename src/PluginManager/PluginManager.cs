using UnityEngine;

public enum PMDeviceType
{
	Other,
	iPad1,
	iPad2,
	iPad3,
	iPad4,
	iPadAir,
	iPadAir2,
	iPadMini,
	iPadMiniRetina,
	iPadMiniRetina2,
	iPadMiniRetina3,
	iPadPro
}

public static class PluginManager
{
	const string LocalParametersPath = "PluginManager/LocalParameters";

	public static PMDeviceType GetDeviceType()
	{
		string model = SystemInfo.deviceModel ?? string.Empty;
		if(!model.StartsWith("iPad"))
		{
			return PMDeviceType.Other;
		}
		string[] version = model.Substring(4).Split(',');
		int major, minor;
		int.TryParse(version[0], out major);
		int.TryParse(version.Length > 1 ? version[1] : "0", out minor);
		switch(major)
		{
		case 1: return PMDeviceType.iPad1;
		case 2: return minor <= 4 ? PMDeviceType.iPad2 : PMDeviceType.iPadMini;
		case 3: return minor <= 3 ? PMDeviceType.iPad3 : PMDeviceType.iPad4;
		case 4: return minor <= 3 ? PMDeviceType.iPadAir : minor <= 6 ? PMDeviceType.iPadMiniRetina : PMDeviceType.iPadMiniRetina2;
		case 5: return minor <= 2 ? PMDeviceType.iPadMiniRetina3 : PMDeviceType.iPadAir2;
		default: return PMDeviceType.iPadPro;
		}
	}

	public static string GetLocalParameter(string name)
	{
		TextAsset asset = Resources.Load(LocalParametersPath) as TextAsset;
		if(asset == null)
		{
			return null;
		}
		foreach(string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if(eq > 0 && line.Substring(0, eq).Trim() == name)
			{
				return line.Substring(eq + 1).Trim();
			}
		}
		return null;
	}
}
