// Stand-in for the game server's accounts: users by uuid with name, gold, chicken, avatars (prices from
// the shipped Resources/Configs/Avatars.xml), daily limits, the daily award, the ad reward cooldown,
// stats and the ranking; the store's catalogue; the heartbeat; the in-game broadcast distance (the heroes'
// viewRange in Heroes.xml).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using TALTATOR;

namespace GameServer
{
	/// <summary>A player's account.</summary>
	public class User
	{
		public string uuid;
		public string name = "";
		public int gold = Server.StartGold;
		public int chicken;
		public List<bool> owned;
		public int curAvatar;
		public int dailyGetGold, dailyGetChicken;
		public DateTime day;
		public bool dailyCollectAward;
		public DateTime adReadyAt;
		public int games, kills, wins;

		/// <summary>The ranking's score: kills count 10, wins 100.</summary>
		public int Score { get { return kills * 10 + wins * 100; } }
	}

	/// <summary>An avatar's price (0: not sold for that currency).</summary>
	public struct AvatarPrice
	{
		public int costGold;
		public int costChicken;
	}

	public partial class Server
	{
		public const int StartGold = 1000;
		public const int MaxDailyGetGold = 2000, MaxDailyGetChicken = 20;
		/// <summary>The chicken the daily award gives, once a day.</summary>
		public const int DailyAwardChicken = 5;
		public const int AdAwardGold = 100, AdAwardCooldown = 300;
		/// <summary>The in-game broadcast distance the login reply gives: as far as a hero sees (the heroes'
		/// viewRange in the shipped Resources/Configs/Heroes.xml).</summary>
		public static readonly int BroadcastLimitDistance = (int)Config("Heroes.xml", "Hero").Max(e => float.Parse(e.GetAttribute("viewRange"), CultureInfo.InvariantCulture));

		/// <summary>The store's catalogue: id, gold, price.</summary>
		public readonly List<proIAPInfo> catalogue = new List<proIAPInfo>
		{
			new proIAPInfo { Id = "gold_1000", Gold = 1000, Price = 0.99f, Description = "1000 gold" },
			new proIAPInfo { Id = "gold_6000", Gold = 6000, Price = 4.99f, Description = "6000 gold" },
			new proIAPInfo { Id = "gold_15000", Gold = 15000, Price = 9.99f, Description = "15000 gold" },
		};

		public readonly List<AvatarPrice> avatars = LoadAvatars();

		static List<AvatarPrice> LoadAvatars()
		{
			return Config("Avatars.xml", "Avatar").Select(e => new AvatarPrice { costGold = int.Parse(e.GetAttribute("costGold")), costChicken = int.Parse(e.GetAttribute("costChicken")) }).ToList();
		}

		/// <summary>The elements of that tag in one of the game's shipped data files.</summary>
		static IEnumerable<XmlElement> Config(string file, string tag)
		{
			var doc = new XmlDocument();
			doc.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Configs", file));
			return doc.GetElementsByTagName(tag).Cast<XmlElement>();
		}

		void RegisterAccount()
		{
			On(Command.Type.Login, Login);
			On(Command.Type.SetUserName, SetUserName);
			On(Command.Type.GetPlayerInfos, (c, f) => c.Send(Command.Type.GetPlayerInfos, PlayerInfos(c.user)));
			On(Command.Type.GetIAPInfos, (c, f) => c.Send(Command.Type.GetIAPInfos, new proGetIAPInfos { Infos = catalogue, ADAwardCdTime = AdCooldown(c.user) }));
			On(Command.Type.DailyAward, DailyAward);
			On(Command.Type.GetAvatarInfos, GetAvatarInfos);
			On(Command.Type.BuyAvatar, BuyAvatar);
			On(Command.Type.SelectAvatar, SelectAvatar);
			On(Command.Type.GetLeaderboard, GetLeaderboard);
			On(Command.Type.Heartbeat, (c, f) => c.Send(Command.Type.Heartbeat, new proHeartbeat()));
			On(Command.Type.AdAward, AdAward);
			On(Command.Type.Reconnection, (c, f) => c.Send(Command.Type.Reconnection, new proBase { Uid = c.uuid }));
		}

		/// <summary>The daily counts start again on a new day.</summary>
		static void NewDay(User user)
		{
			if (user.day != DateTime.UtcNow.Date)
			{
				user.day = DateTime.UtcNow.Date;
				user.dailyGetGold = 0;
				user.dailyGetChicken = 0;
				user.dailyCollectAward = false;
			}
		}

		static int AdCooldown(User user)
		{
			return Math.Max(0, (int)Math.Ceiling((user.adReadyAt - DateTime.UtcNow).TotalSeconds));
		}

		/// <summary>Logs the uuid in (a new account on its first login); another connection of it is kicked off.</summary>
		void Login(Client client, Frame frame)
		{
			User user;
			if (!users.TryGetValue(client.uuid, out user))
			{
				user = new User { uuid = client.uuid, owned = avatars.Select((a, i) => i == 0).ToList() };
				users.Add(user.uuid, user);
			}
			foreach (Client other in clients.ToArray())
			{
				if (other != client && other.user == user)
				{
					other.SendError(Command.Type.Login, ErrorKickedOff);
					other.user = null;
				}
			}
			client.user = user;
			NewDay(user);
			client.Send(Command.Type.Login, new proLogin
			{
				deviceId = Frame.Deserialize<proLogin>(frame.body).deviceId,
				userName = user.name,
				Gold = user.gold,
				Chicken = user.chicken,
				curAvatar = user.curAvatar,
				isHaves = user.owned,
				ADAwardCdTime = AdCooldown(user),
				ADAwardGold = AdAwardGold,
				dailyGetGold = user.dailyGetGold,
				maxDailyGetGold = MaxDailyGetGold,
				dailyGetChicken = user.dailyGetChicken,
				maxDailyGetChicken = MaxDailyGetChicken,
				dailyCollectAward = user.dailyCollectAward,
				Error = BroadcastLimitDistance,
				iapInfos = catalogue,
			});
		}

		void SetUserName(Client client, Frame frame)
		{
			string name = Frame.Deserialize<proSetUserName>(frame.body).userName.Trim();
			if (name.Length == 0)
			{
				client.SendError(Command.Type.SetUserName, ErrorServer);
				return;
			}
			client.user.name = name;
			client.Send(Command.Type.SetUserName, new proSetUserName { userName = name });
		}

		proGetPlayerInfos PlayerInfos(User user)
		{
			NewDay(user);
			return new proGetPlayerInfos
			{
				Gold = user.gold,
				Chicken = user.chicken,
				ADAwardCdTime = AdCooldown(user),
				dailyGetGold = user.dailyGetGold,
				maxDailyGetGold = MaxDailyGetGold,
				dailyGetChicken = user.dailyGetChicken,
				maxDailyGetChicken = MaxDailyGetChicken,
			};
		}

		/// <summary>The daily award's chicken, once a day; a second claim the same day gets nothing.</summary>
		void DailyAward(Client client, Frame frame)
		{
			User user = client.user;
			NewDay(user);
			int got = 0;
			if (!user.dailyCollectAward)
			{
				got = DailyAwardChicken;
				user.chicken += got;
				user.dailyCollectAward = true;
			}
			client.Send(Command.Type.DailyAward, new proDailyAward { Chicken = user.chicken, getChicken = got, dailyCollectAward = user.dailyCollectAward });
		}

		void GetAvatarInfos(Client client, Frame frame)
		{
			User user = client.user;
			client.Send(Command.Type.GetAvatarInfos, new proGetAvatarInfos
			{
				avatarSellInfos = avatars.Select(a => new proAvatarSellInfo { costGold = a.costGold, costChicken = a.costChicken, Discount = 1f }).ToList(),
				isHaves = user.owned,
				Gold = user.gold,
				Chicken = user.chicken,
				curAvatar = user.curAvatar,
			});
		}

		/// <summary>Buys and wears an avatar: with gold where it sells for gold, else with chicken; 101/102 when short.</summary>
		void BuyAvatar(Client client, Frame frame)
		{
			User user = client.user;
			int id = Frame.Deserialize<proBuyAvatar>(frame.body).curAvatar;
			if (id < 0 || id >= avatars.Count)
			{
				client.SendError(Command.Type.BuyAvatar, ErrorServer);
				return;
			}
			AvatarPrice price = avatars[id];
			if (!user.owned[id])
			{
				if (price.costGold > 0)
				{
					if (user.gold < price.costGold)
					{
						client.SendError(Command.Type.BuyAvatar, ErrorNoGold);
						return;
					}
					user.gold -= price.costGold;
				}
				else if (price.costChicken > 0)
				{
					if (user.chicken < price.costChicken)
					{
						client.SendError(Command.Type.BuyAvatar, ErrorNoChicken);
						return;
					}
					user.chicken -= price.costChicken;
				}
				user.owned[id] = true;
			}
			user.curAvatar = id;
			client.Send(Command.Type.BuyAvatar, new proBuyAvatar { curAvatar = id, Gold = user.gold, Chicken = user.chicken, isHaves = user.owned });
		}

		/// <summary>Wears an owned avatar.</summary>
		void SelectAvatar(Client client, Frame frame)
		{
			User user = client.user;
			int id = Frame.Deserialize<proSelectAvatar>(frame.body).curAvatar;
			if (id < 0 || id >= avatars.Count || !user.owned[id])
			{
				client.SendError(Command.Type.SelectAvatar, ErrorServer);
				return;
			}
			user.curAvatar = id;
			client.Send(Command.Type.SelectAvatar, new proSelectAvatar { curAvatar = id });
		}

		/// <summary>The named players by score (then wins, then name), and the asker's place (zero-based) and stats.</summary>
		void GetLeaderboard(Client client, Frame frame)
		{
			User me = client.user;
			List<User> ranked = users.Values.Where(u => u.name.Length > 0 || u == me)
				.OrderByDescending(u => u.Score).ThenByDescending(u => u.wins).ThenBy(u => u.name, StringComparer.Ordinal).ToList();
			client.Send(Command.Type.GetLeaderboard, new proGetLeaderboard
			{
				Leaderboards = ranked.Select(u => new proLeaderboard { userName = u.name, Score = u.Score }).ToList(),
				myRank = ranked.IndexOf(me),
				myScore = me.Score,
				myGameTimes = me.games,
				myKills = me.kills,
				myWinTimes = me.wins,
			});
		}

		/// <summary>A rewarded video's gold, when the cooldown is over.</summary>
		void AdAward(Client client, Frame frame)
		{
			User user = client.user;
			int got = 0;
			if (AdCooldown(user) == 0)
			{
				got = AdAwardGold;
				user.gold += got;
				user.adReadyAt = DateTime.UtcNow.AddSeconds(AdAwardCooldown);
			}
			client.Send(Command.Type.AdAward, new proAdAward { Gold = user.gold, Chicken = user.chicken, ADAwardCdTime = AdCooldown(user), getGold = got });
		}
	}
}
