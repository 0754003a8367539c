using UnityEngine;

/// <summary>Reads the game's data files from Resources.</summary>
public static class OMH2FileUtil
{
	/// <summary>The text of the Resources file at path (such as "Configs/Heroes"), or null when there is none.</summary>
	public static string LoadResourcesFile(string path)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		return textAsset == null ? null : textAsset.text;
	}
}
