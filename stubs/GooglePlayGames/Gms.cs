// Stand-in for the plugin's wrappers of Google Play services' Java API (Com.Google.Android.Gms.*) that the
// game's Com.Google fragments name: a pending result, the API client, a status, and the stats result.
// Plain holders: no call reaches Google, and a pending result's callback gets the result it holds.
using System;

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>The outcome of a call: a status code and its message; code 0 is success.</summary>
	public class Status
	{
		public int statusCode;
		public string statusMessage;
		public Status(int statusCode, string statusMessage = null) { this.statusCode = statusCode; this.statusMessage = statusMessage; }
		public int getStatusCode() { return statusCode; }
		public string getStatusMessage() { return statusMessage; }
		public bool isSuccess() { return statusCode <= 0; }
		public bool isCanceled() { return statusCode == 16; }
		public bool isInterrupted() { return statusCode == 14; }
	}

	/// <summary>The client through which the calls go; it is never connected here.</summary>
	public class GoogleApiClient
	{
		bool m_connected;
		public void connect() { m_connected = false; }
		public void disconnect() { m_connected = false; }
		public bool isConnected() { return m_connected; }
	}

	/// <summary>A call's result that arrives later; here it holds its result from the start.</summary>
	public class PendingResult<R>
	{
		readonly R m_result;
		bool m_canceled;
		public PendingResult(R result) { m_result = result; }
		public R await() { return m_result; }
		public void cancel() { m_canceled = true; }
		public bool isCanceled() { return m_canceled; }
		public void setResultCallback(Action<R> callback) { if (!m_canceled) callback(m_result); }
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>The player's stats as Play services report them.</summary>
	public class PlayerStats
	{
		public int getDaysSinceLastPlayed() { return -1; }
		public int getNumberOfSessions() { return -1; }
	}

	/// <summary>The result of loadPlayerStats: its status and the stats.</summary>
	public class Stats_LoadPlayerStatsResultObject
	{
		readonly Common.Api.Status m_status;
		readonly PlayerStats m_stats;
		public Stats_LoadPlayerStatsResultObject(Common.Api.Status status, PlayerStats stats) { m_status = status; m_stats = stats; }
		public Common.Api.Status getStatus() { return m_status; }
		public PlayerStats getPlayerStats() { return m_stats; }
	}
}
