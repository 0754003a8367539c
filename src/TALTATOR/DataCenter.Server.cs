using System.Collections.Generic;

namespace TALTATOR
{
	/// <summary>What the game server told this run: frame number, latency, the store's catalogue.</summary>
	public partial class DataState
	{
		/// <summary>The server's frame number, echoed in every request (2 bytes of the frame).</summary>
		public short serverFrameNum;
		/// <summary>Half the heartbeat's round trip, in milliseconds.</summary>
		public int latency;
		public float broadcastLimitDistanceIngame;

		// The catalogue, one entry per product in the same order: id, gold it gives, price, price label.
		public List<string> productIdList = new List<string>();
		public List<string> productGoldList = new List<string>();
		public List<string> productPriceList = new List<string>();
		public List<string> productIdMoneyList = new List<string>();
	}

	/// <summary>The player's account as the game server keeps it.</summary>
	public partial class DataSave
	{
		/// <summary>An avatar's price; discount 1 is the full price.</summary>
		public struct SellInfo
		{
			public int costGold;
			public int costChicken;
			public float discount;
		}

		/// <summary>Gold.</summary>
		public int Money;
		/// <summary>Chicken.</summary>
		public int Crystal;
		/// <summary>Seconds until the next rewarded video may pay.</summary>
		public int AdTime;
		/// <summary>The gold a rewarded video pays.</summary>
		public string AdGold = "0";
		public int CurAvatar;

		public int dailyGetGold;
		public int maxDailyGetGold;
		public int dailyGetChicken;
		public int maxDailyGetChicken;
		/// <summary>Whether today's daily award was collected.</summary>
		public bool dailyCollectAward;

		public int rank;
		public int Score;
		public int gameCount;
		public int killCount;
		public int winCount;

		/// <summary>Which avatars are owned, by avatar index.</summary>
		public List<bool> avatarInfo = new List<bool>();
		/// <summary>The avatars' prices, by avatar index.</summary>
		public SellInfo[] sellInfo = new SellInfo[0];

		public void SetAvatarInfo(List<bool> isHaves)
		{
			avatarInfo = new List<bool>(isHaves);
		}

		public void SetSellInfo(SellInfo[] infos)
		{
			sellInfo = infos;
		}
	}
}
