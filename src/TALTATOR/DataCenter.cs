using System.Collections.Generic;
using UnityEngine;

namespace TALTATOR
{
	/// <summary>
	/// The game's data in one place: the configs read from Resources (Conf), what this run knows of the
	/// match and the server (State) and the player's own data (Save).
	/// </summary>
	public static partial class DataCenter
	{
		private static DataState m_state;
		private static DataSave m_save;

		public static DataState State()
		{
			if (m_state == null)
			{
				m_state = new DataState();
			}
			return m_state;
		}

		public static DataSave Save()
		{
			if (m_save == null)
			{
				m_save = new DataSave();
			}
			return m_save;
		}
	}

	/// <summary>What this run knows of the server, the lobby and the match.</summary>
	public partial class DataState
	{
		// currentSceneName and selectHeroIndex: DataCenter.Battle.cs (one value with NetworkSave's).
	}

	/// <summary>The player's own data.</summary>
	public partial class DataSave
	{
		public string uid = "";
		public string userName = "";

		public string GetDeviceId()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		public string GetDeviceName()
		{
			return SystemInfo.deviceName;
		}

		/// <summary>The uuid the server gave at login, or the device id before it.</summary>
		public string GetUUID()
		{
			return string.IsNullOrEmpty(uid) ? GetDeviceId() : uid;
		}
	}
}
