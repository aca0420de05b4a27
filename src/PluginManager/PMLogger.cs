using UnityEngine;

public static class PMLogger
{
	public static bool DEBUG;

	public static void Log(string message)
	{
		Debug.Log("[PluginManager] " + message);
	}
}
