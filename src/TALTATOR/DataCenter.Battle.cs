using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
	/// <summary>The match settings a battle scene starts with (its inspector's in Unity).</summary>
	public class CustomConfig
	{
		public Defined.GameMode gameMode = Defined.GameMode.Freedom;
		/// <summary>Minutes a timed match lasts.</summary>
		public int gameTime = 10;
		/// <summary>Seconds to take a flag, and to put it back at the base.</summary>
		public float pickUpTime = 2f;
		public float flagBackTime = 2f;
		/// <summary>Whether a team scores only while its own flag is at its base.</summary>
		public bool needFlagInBase;
	}

	/// <summary>The end of a match as this player saw it.</summary>
	public class BattleStatistic
	{
		public bool isWin;
		public int rank;
		public int kill;
		public int gold;
		public int chicken;
	}

	/// <summary>The match: settings, the players of the room, the survival zone.</summary>
	public partial class DataState
	{
		public CustomConfig customConfig = new CustomConfig();
		public BattleStatistic battleStatistic = new BattleStatistic();

		/// <summary>The same value as customConfig.gameMode.</summary>
		public Defined.GameMode gameMode
		{
			get { return customConfig.gameMode; }
			set { customConfig.gameMode = value; }
		}

		private int m_selectHeroIndex;
		private string m_currentSceneName = "";

		/// <summary>The same value as NetworkSave's selectHeroIndex while the select screen's
		/// NetworkSave lives; kept here when there is none.</summary>
		public int selectHeroIndex
		{
			get { return NetworkSave.Instance != null ? NetworkSave.Instance.selectHeroIndex : m_selectHeroIndex; }
			set
			{
				m_selectHeroIndex = value;
				if (NetworkSave.Instance != null)
				{
					NetworkSave.Instance.selectHeroIndex = value;
				}
			}
		}

		/// <summary>The same value as NetworkSave's selecetSceneName, likewise.</summary>
		public string currentSceneName
		{
			get { return NetworkSave.Instance != null ? NetworkSave.Instance.selecetSceneName : m_currentSceneName; }
			set
			{
				m_currentSceneName = value;
				if (NetworkSave.Instance != null)
				{
					NetworkSave.Instance.selecetSceneName = value;
				}
			}
		}

		/// <summary>This player's team.</summary>
		public Defined.GroupType myGroup = Defined.GroupType.Team1;

		/// <summary>The room's players by uid.</summary>
		public Dictionary<string, LobbyPlayerData> lobbyAllPlayer = new Dictionary<string, LobbyPlayerData>();

		public void AddLobbyPlayer(LobbyPlayerData data)
		{
			lobbyAllPlayer[data.uid] = data;
		}

		public void RemoveLobbyPlayer(string uid)
		{
			lobbyAllPlayer.Remove(uid);
		}

		public void RemoveAllLobbyPlayer()
		{
			lobbyAllPlayer.Clear();
		}

		// The survival zone: the safe circle now (Cur), the one it shrinks to (Next), and the one
		// drawn while it shrinks (Last; 999 until the first spread).
		public float survivalSafeRange;
		public Vector3 survivalCurCenter;
		public float survivalNextSafeRange;
		public Vector3 survivalNextCenter;
		public float survivalLastSafeRange = 999f;
		public Vector3 survivalLastCenter;
		/// <summary>Seconds until the zone next shrinks.</summary>
		public int survivalNextSpreadTime;
	}

	/// <summary>The player's sound settings.</summary>
	public partial class DataSave
	{
		public bool PlayMusic = true;
		public bool PlaySound = true;
	}
}
