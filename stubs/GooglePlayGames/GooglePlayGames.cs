// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi.*): the types that
// the game's own GooglePlayGames fragments name and do not define. Plain data holders; nothing here talks to
// Google: no player is ever signed in.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	/// <summary>The native platform's configuration built from a client configuration.</summary>
	public class PlatformConfiguration : IDisposable
	{
		public readonly BasicApi.PlayGamesClientConfiguration clientConfig;
		public PlatformConfiguration(BasicApi.PlayGamesClientConfiguration clientConfig) { this.clientConfig = clientConfig; }
		public void Dispose() { }
	}

	/// <summary>Gets the signed-in player's account, id and tokens.</summary>
	public interface TokenClient
	{
		string GetEmail();
		string GetIdToken();
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>The client's settings: which scopes and tokens it asks for.</summary>
	public struct PlayGamesClientConfiguration
	{
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
		public bool EnableSavedGames;
		public bool IsRequestingEmail;
		public bool IsRequestingIdToken;
	}

	/// <summary>The status codes of Google's common API (com.google.android.gms.common.api.CommonStatusCodes).</summary>
	public enum CommonStatusCodes
	{
		SuccessCached = -1,
		Success = 0,
		ServiceMissing = 1,
		ServiceVersionUpdateRequired = 2,
		ServiceDisabled = 3,
		SignInRequired = 4,
		InvalidAccount = 5,
		ResolutionRequired = 6,
		NetworkError = 7,
		InternalError = 8,
		ServiceInvalid = 9,
		DeveloperError = 10,
		LicenseCheckFailed = 11,
		Error = 13,
		Interrupted = 14,
		Timeout = 15,
		Canceled = 16,
		ApiNotConnected = 17,
		AuthApiInvalidCredentials = 3000,
		AuthApiAccessForbidden = 3001,
		AuthApiClientError = 3002,
		AuthApiServerError = 3003,
		AuthTokenError = 3004,
		AuthUrlResolution = 3005,
	}

	/// <summary>The answer status of the plugin's calls.</summary>
	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		LicenseCheckFailed = -1,
		InternalError = -2,
		NotAuthorized = -3,
		VersionUpdateRequired = -4,
		Timeout = -5,
	}

	/// <summary>The player's statistics; unset values read as -1.</summary>
	public class PlayerStats
	{
		public bool Valid { get; set; }
		public int NumberOfPurchases { get; set; } = -1;
		public int NumberOfSessions { get; set; } = -1;
		public int DaysSinceLastPlayed { get; set; } = -1;
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>An invitation to a match.</summary>
	public class Invitation
	{
		public enum InvType { RealTime, TurnBased, Unknown }
		public InvType InvitationType { get; private set; }
		public string InvitationId { get; private set; }
		public int Variant { get; private set; }
		public Invitation(InvType invType, string invId, int variant) { InvitationType = invType; InvitationId = invId; Variant = variant; }
	}

	/// <summary>A turn-based match.</summary>
	public class TurnBasedMatch
	{
		public enum MatchStatus { Active, AutoMatching, Cancelled, Complete, Expired, Unknown, Deleted }
		public enum MatchTurnStatus { Complete, Invited, MyTurn, TheirTurn, Unknown }
		public string MatchId { get; private set; }
		public byte[] Data { get; private set; }
		public MatchStatus Status { get; private set; }
		public MatchTurnStatus TurnStatus { get; private set; }
		public TurnBasedMatch(string matchId, byte[] data, MatchStatus status, MatchTurnStatus turnStatus)
		{
			MatchId = matchId; Data = data; Status = status; TurnStatus = turnStatus;
		}
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	/// <summary>An event of the game and the player's count of it.</summary>
	public interface IEvent
	{
		string Id { get; }
		string Name { get; }
		string Description { get; }
		string ImageUrl { get; }
		ulong CurrentCount { get; }
	}
}

namespace GooglePlayGames.BasicApi.Nearby
{
	/// <summary>A device found nearby.</summary>
	public struct EndpointDetails
	{
		readonly string mEndpointId, mName, mServiceId;
		public EndpointDetails(string endpointId, string name, string serviceId) { mEndpointId = endpointId; mName = name; mServiceId = serviceId; }
		public string EndpointId { get { return mEndpointId; } }
		public string Name { get { return mName; } }
		public string ServiceId { get { return mServiceId; } }
	}
}
