using UnityEngine;

public static class PMNativeUtils
{
	public static string GetAdvertisingId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
