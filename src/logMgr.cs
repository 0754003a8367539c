using UnityEngine;

/// <summary>The SDK wrappers' log: each line goes to the game's log.</summary>
public static class logMgr
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
