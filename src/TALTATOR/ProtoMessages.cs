using System.Collections.Generic;
using ProtoBuf;

namespace TALTATOR
{
	// The bodies of the game server's frames (protobuf-net contracts), one class per message, with the
	// fields the handlers (wsProtocl*) read and write. The client and the server stand-in
	// (stubs/GameServer) both use these. A request and its reply share a class: the request fills its
	// first fields, the server the rest.

	[ProtoContract]
	public class proBase
	{
		[ProtoMember(1)] public string Uid = "";
	}

	/// <summary>One product of the store's catalogue.</summary>
	[ProtoContract]
	public class proIAPInfo
	{
		[ProtoMember(1)] public string Id = "";
		[ProtoMember(2)] public int Gold;
		[ProtoMember(3)] public float Price;
		[ProtoMember(4)] public string Description = "";
	}

	/// <summary>An avatar's price; the list index is the avatar (Defined.AvatarType).</summary>
	[ProtoContract]
	public class proAvatarSellInfo
	{
		[ProtoMember(1)] public int costGold;
		[ProtoMember(2)] public int costChicken;
		[ProtoMember(3)] public float Discount;
	}

	/// <summary>One line of the ranking.</summary>
	[ProtoContract]
	public class proLeaderboard
	{
		[ProtoMember(1)] public string userName = "";
		[ProtoMember(2)] public int Score;
	}

	/// <summary>A player of the lobby or the match.</summary>
	[ProtoContract]
	public class proPlayerInfo
	{
		[ProtoMember(1)] public string Uid = "";
		[ProtoMember(2)] public string userName = "";
		[ProtoMember(3)] public int curAvatar;
		[ProtoMember(4)] public float X;
		[ProtoMember(5)] public float Z;
		[ProtoMember(6)] public int hpMax;
		[ProtoMember(7)] public int Hp;
		[ProtoMember(8)] public int defMax;
		[ProtoMember(9)] public int Def;
	}

	/// <summary>An item placed on the ground (Type is Defined.ItemType).</summary>
	[ProtoContract]
	public class proItemInfo
	{
		[ProtoMember(1)] public int Type;
		[ProtoMember(2)] public int Id;
		[ProtoMember(3)] public float X;
		[ProtoMember(4)] public float Z;
	}

	[ProtoContract]
	public class proLogin
	{
		[ProtoMember(1)] public string deviceId = "";
		[ProtoMember(2)] public string userName = "";
		[ProtoMember(3)] public int Gold;
		[ProtoMember(4)] public int Chicken;
		[ProtoMember(5)] public int curAvatar;
		[ProtoMember(6)] public List<bool> isHaves = new List<bool>();
		[ProtoMember(7)] public int ADAwardCdTime;
		[ProtoMember(8)] public int ADAwardGold;
		[ProtoMember(9)] public int dailyGetGold;
		[ProtoMember(10)] public int maxDailyGetGold;
		[ProtoMember(11)] public int dailyGetChicken;
		[ProtoMember(12)] public int maxDailyGetChicken;
		[ProtoMember(13)] public bool dailyCollectAward;
		/// <summary>The in-game broadcast distance limit (the client stores it as such).</summary>
		[ProtoMember(14)] public int Error;
		[ProtoMember(15)] public List<proIAPInfo> iapInfos = new List<proIAPInfo>();
	}

	[ProtoContract]
	public class proSetUserName
	{
		[ProtoMember(1)] public string userName = "";
	}

	[ProtoContract]
	public class proGetPlayerInfos
	{
		[ProtoMember(1)] public int Gold;
		[ProtoMember(2)] public int Chicken;
		[ProtoMember(3)] public int ADAwardCdTime;
		[ProtoMember(4)] public int dailyGetGold;
		[ProtoMember(5)] public int maxDailyGetGold;
		[ProtoMember(6)] public int dailyGetChicken;
		[ProtoMember(7)] public int maxDailyGetChicken;
	}

	[ProtoContract]
	public class proGetIAPInfos
	{
		[ProtoMember(1)] public List<proIAPInfo> Infos = new List<proIAPInfo>();
		[ProtoMember(2)] public int ADAwardCdTime;
	}

	[ProtoContract]
	public class proDailyAward
	{
		[ProtoMember(1)] public int Chicken;
		[ProtoMember(2)] public int getChicken;
		[ProtoMember(3)] public bool dailyCollectAward;
	}

	[ProtoContract]
	public class proGetAvatarInfos
	{
		[ProtoMember(1)] public List<proAvatarSellInfo> avatarSellInfos = new List<proAvatarSellInfo>();
		[ProtoMember(2)] public List<bool> isHaves = new List<bool>();
		[ProtoMember(3)] public int Gold;
		[ProtoMember(4)] public int Chicken;
		[ProtoMember(5)] public int curAvatar;
	}

	[ProtoContract]
	public class proBuyAvatar
	{
		[ProtoMember(1)] public int curAvatar;
		[ProtoMember(2)] public int Gold;
		[ProtoMember(3)] public int Chicken;
		[ProtoMember(4)] public List<bool> isHaves = new List<bool>();
	}

	[ProtoContract]
	public class proSelectAvatar
	{
		[ProtoMember(1)] public int curAvatar;
	}

	[ProtoContract]
	public class proGetLeaderboard
	{
		[ProtoMember(1)] public List<proLeaderboard> Leaderboards = new List<proLeaderboard>();
		/// <summary>Zero-based.</summary>
		[ProtoMember(2)] public int myRank;
		[ProtoMember(3)] public int myScore;
		[ProtoMember(4)] public int myGameTimes;
		[ProtoMember(5)] public int myKills;
		[ProtoMember(6)] public int myWinTimes;
	}

	[ProtoContract]
	public class proHeartbeat
	{
	}

	[ProtoContract]
	public class proAdAward
	{
		[ProtoMember(1)] public int Gold;
		[ProtoMember(2)] public int Chicken;
		[ProtoMember(3)] public int ADAwardCdTime;
		[ProtoMember(4)] public int getGold;
	}

	[ProtoContract]
	public class proSearch
	{
	}

	[ProtoContract]
	public class proListPlayers
	{
		[ProtoMember(1)] public int Max;
		[ProtoMember(2)] public int atLeastPlayerCount;
		[ProtoMember(3)] public List<proPlayerInfo> allPlayers = new List<proPlayerInfo>();
	}

	[ProtoContract]
	public class proJoin
	{
		[ProtoMember(1)] public string userName = "";
		[ProtoMember(2)] public string Uid = "";
		[ProtoMember(3)] public int curAvatar;
	}

	[ProtoContract]
	public class proLeave
	{
		[ProtoMember(1)] public string Uid = "";
	}

	[ProtoContract]
	public class proCountdownGameStart
	{
		[ProtoMember(1)] public int Time;
	}

	[ProtoContract]
	public class proStart
	{
		[ProtoMember(1)] public string Scene = "";
		[ProtoMember(2)] public Defined.GameMode Mode;
		[ProtoMember(3)] public float safeRange;
		[ProtoMember(4)] public List<proPlayerInfo> playerInfos = new List<proPlayerInfo>();
	}

	[ProtoContract]
	public class proTellServerToEnterGame
	{
		[ProtoMember(1)] public int nextSpreadTime;
	}

	[ProtoContract]
	public class proTellServerToBattleStart
	{
		[ProtoMember(1)] public string Uid = "";
	}

	[ProtoContract]
	public class proProperty
	{
		[ProtoMember(1)] public string Uid = "";
		[ProtoMember(2)] public float X;
		[ProtoMember(3)] public float Z;
		[ProtoMember(4)] public float Dis;
	}

	[ProtoContract]
	public class proSpread
	{
		[ProtoMember(1)] public float safeRange;
		[ProtoMember(2)] public float nextSafeRange;
		[ProtoMember(3)] public int nextSpreadTime;
		[ProtoMember(4)] public float curCenterX;
		[ProtoMember(5)] public float curCenterY;
		[ProtoMember(6)] public float curCenterZ;
		[ProtoMember(7)] public float nextCenterX;
		[ProtoMember(8)] public float nextCenterY;
		[ProtoMember(9)] public float nextCenterZ;
		[ProtoMember(10)] public float spreadSpeed;
	}

	[ProtoContract]
	public class proSupply
	{
		[ProtoMember(1)] public bool isShow;
		[ProtoMember(2)] public List<proItemInfo> itemLists = new List<proItemInfo>();
	}

	[ProtoContract]
	public class proBoxBreak
	{
		[ProtoMember(1)] public float X;
		[ProtoMember(2)] public float Z;
		[ProtoMember(3)] public List<proItemInfo> itemLists = new List<proItemInfo>();
	}

	[ProtoContract]
	public class proBombing
	{
		[ProtoMember(1)] public float Radius;
		[ProtoMember(2)] public float X;
		[ProtoMember(3)] public float Z;
		[ProtoMember(4)] public int warningTime;
		[ProtoMember(5)] public int Damage;
	}

	[ProtoContract]
	public class proBombingDamage
	{
	}

	[ProtoContract]
	public class proHit
	{
		[ProtoMember(1)] public string targetId = "";
		[ProtoMember(2)] public int itemType;
		[ProtoMember(3)] public int Dmg;
		[ProtoMember(4)] public bool isShoot;
		[ProtoMember(5)] public int Hp;
		[ProtoMember(6)] public int Def;
	}

	/// <summary>UpdateHp and UpdateDef: the request's Value, the reply's player, hp and shield.</summary>
	[ProtoContract]
	public class proUpdateHp
	{
		[ProtoMember(1)] public int Value;
		[ProtoMember(2)] public string Uid = "";
		[ProtoMember(3)] public int Hp;
		[ProtoMember(4)] public int Def;
	}

	[ProtoContract]
	public class proPlayerDead
	{
		[ProtoMember(1)] public string targetId = "";
		[ProtoMember(2)] public string killerId = "";
		[ProtoMember(3)] public string Uid = "";
		[ProtoMember(4)] public int Alive;
	}

	[ProtoContract]
	public class proGetBattleStatis
	{
		[ProtoMember(1)] public int Rank;
		[ProtoMember(2)] public int Kill;
		[ProtoMember(3)] public int Gold;
		[ProtoMember(4)] public int Chicken;
		[ProtoMember(5)] public int dailyGetGold;
		[ProtoMember(6)] public int maxDailyGetGold;
		[ProtoMember(7)] public int dailyGetChicken;
		[ProtoMember(8)] public int maxDailyGetChicken;
	}

	[ProtoContract]
	public class proLeaveGame
	{
		[ProtoMember(1)] public string Uid = "";
	}

	[ProtoContract]
	public class proEnterPoision
	{
	}

	[ProtoContract]
	public class proExitPoision
	{
	}

	[ProtoContract]
	public class proEnterRadiate
	{
	}

	[ProtoContract]
	public class proExitRadiate
	{
	}
	[ProtoContract]
	public class proVerifyIAP
	{
		[ProtoMember(1)] public string orderId = "";
		[ProtoMember(2)] public int Gold;
		[ProtoMember(3)] public int Chicken;
	}

	// The players' actions in the match (the Game* commands): the request names the action, the server
	// relays it to every player of the match with Uid set to the player who did it.

	/// <summary>GameMove, GameIsAiming, GameIsShoot, GameIsShootOnce, GameIsMelee, GameIsMeleeOnce: on or
	/// off, the direction (the aimed point for an area weapon's single shot), and whether the face is locked
	/// to it.</summary>
	[ProtoContract]
	public class proGameAction
	{
		[ProtoMember(1)] public string Uid = "";
		[ProtoMember(2)] public bool isOn;
		[ProtoMember(3)] public float X;
		[ProtoMember(4)] public float Y;
		[ProtoMember(5)] public float Z;
		[ProtoMember(6)] public bool isLock;
	}

	/// <summary>GameIsFire: on or off.</summary>
	[ProtoContract]
	public class proGameIsFire
	{
		[ProtoMember(1)] public string Uid = "";
		[ProtoMember(2)] public bool isFire;
	}

	/// <summary>GameGetItem: the item's id and the item slot (-1 for a weapon or a heal point).</summary>
	[ProtoContract]
	public class proGameGetItem
	{
		[ProtoMember(1)] public string Uid = "";
		[ProtoMember(2)] public int itemId;
		[ProtoMember(3)] public int Index;
	}

	/// <summary>GameUseItem, GameDropItem, GameSelectEmoji: the item slot or the emoji.</summary>
	[ProtoContract]
	public class proGameIndex
	{
		[ProtoMember(1)] public string Uid = "";
		[ProtoMember(2)] public int Index;
	}

	/// <summary>GameAddHp, GameAddMp: the amount.</summary>
	[ProtoContract]
	public class proGameValue
	{
		[ProtoMember(1)] public string Uid = "";
		[ProtoMember(2)] public int Value;
	}

	/// <summary>GameDeadInfo: who died and who killed.</summary>
	[ProtoContract]
	public class proGameDeadInfo
	{
		[ProtoMember(1)] public string Uid = "";
		[ProtoMember(2)] public string killerId = "";
	}
}
