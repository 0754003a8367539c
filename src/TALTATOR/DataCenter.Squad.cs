using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
	/// <summary>The squad battle's team, kept in PlayerPrefs.</summary>
	public class TeamData
	{
		public List<PlayerData> playerList = new List<PlayerData>();
	}

	public partial class DataSave
	{
		public TeamData teamData = new TeamData();
		public float squadRadius = 2f;
		public float cameraSizeScale = 1f;

		/// <summary>
		/// Reads the team ("type:site" pairs joined by ',' under "TeamData"), the squad radius and the
		/// camera scale from PlayerPrefs. With no team saved, the first team is the four first heroes
		/// at sites 0 to 3, and it is saved.
		/// </summary>
		public void LoadGameData()
		{
			squadRadius = PlayerPrefs.GetFloat("SquadRadius", 2f);
			cameraSizeScale = PlayerPrefs.GetFloat("CameraSizeScale", 1f);
			teamData = new TeamData();
			string team = PlayerPrefs.GetString("TeamData", "");
			if (string.IsNullOrEmpty(team))
			{
				for (int i = 0; i < 4; i++)
				{
					PlayerData pd = new PlayerData();
					pd.playerType = (Defined.PlayerType)i;
					pd.siteNum = i;
					teamData.playerList.Add(pd);
				}
				SaveGameData();
				return;
			}
			foreach (string entry in team.Split(','))
			{
				string[] f = entry.Split(':');
				PlayerData pd = new PlayerData();
				pd.playerType = (Defined.PlayerType)int.Parse(f[0]);
				pd.siteNum = int.Parse(f[1]);
				teamData.playerList.Add(pd);
			}
		}

		/// <summary>Keeps the team, the squad radius and the camera scale in PlayerPrefs.</summary>
		public void SaveGameData()
		{
			List<string> team = new List<string>();
			foreach (PlayerData pd in teamData.playerList)
			{
				team.Add((int)pd.playerType + ":" + pd.siteNum);
			}
			PlayerPrefs.SetString("TeamData", string.Join(",", team.ToArray()));
			PlayerPrefs.SetFloat("SquadRadius", squadRadius);
			PlayerPrefs.SetFloat("CameraSizeScale", cameraSizeScale);
			PlayerPrefs.Save();
		}
	}
}
