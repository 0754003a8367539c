// Stand-in for the game server's Survival match: the players' places, hp and shield, the safe zone that
// shrinks on a timer (Spread), supplies with boxes and heal points (Supply) and broken boxes' items
// (BoxBreak), bombing (Bombing, its damage on BombingDamage), the zone's radiation and the poison's damage
// each second, hits (Hit), hp and shield changes (UpdateHp/UpdateDef), deaths (PlayerDead) with ranks by
// the order of death, and the end when one is left (GetBattleStatis to each, GameWinner); the players'
// actions (Game*) are relayed to every player of the match with the actor's uid, as the clients move their
// players only on the relay.
using System;
using System.Collections.Generic;
using System.Linq;
using TALTATOR;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Seconds: spawn protection, the first spread and between spreads, supplies, bombings.</summary>
		public int protectSeconds = 3, firstSpreadSeconds = 10, spreadSeconds = 30, supplySeconds = 20, bombingSeconds = 45;
		public const int SafeRange = 40, HpMax = 100, DefMax = 100, RadiateDamage = 5, PoisonDamage = 5;
		public const int BombingRadius = 5, BombingWarning = 5, BombingDamage = 30;
		/// <summary>Gold for each place above last and for each kill; the winner's chicken.</summary>
		public const int RankGold = 10, KillGold = 20, WinChicken = 1;

		void RegisterMatch()
		{
			On(Command.Type.TellServerToEnterGame, (c, f) => InMatch(c, p => p.Enter()));
			On(Command.Type.Property, (c, f) => InMatch(c, p => p.Move(Frame.Deserialize<proProperty>(f.body))));
			On(Command.Type.Hit, (c, f) => InMatch(c, p => match.Hit(p, Frame.Deserialize<proHit>(f.body))));
			On(Command.Type.UpdateHp, (c, f) => InMatch(c, p => match.ChangeHp(p, Frame.Deserialize<proUpdateHp>(f.body).Value)));
			On(Command.Type.UpdateDef, (c, f) => InMatch(c, p => match.ChangeDef(p, Frame.Deserialize<proUpdateHp>(f.body).Value)));
			On(Command.Type.BombingDamage, (c, f) => InMatch(c, p => match.ChangeHp(p, -BombingDamage)));
			On(Command.Type.BoxBreak, (c, f) => InMatch(c, p => match.BoxBreak(Frame.Deserialize<proBoxBreak>(f.body))));
			On(Command.Type.EnterPoision, (c, f) => InMatch(c, p => p.inPoison = true));
			On(Command.Type.ExitPoision, (c, f) => InMatch(c, p => p.inPoison = false));
			On(Command.Type.EnterRadite, (c, f) => InMatch(c, p => p.inRadiate = true));
			On(Command.Type.ExitRadite, (c, f) => InMatch(c, p => p.inRadiate = false));
			On(Command.Type.LeaveGame, (c, f) =>
			{
				if (match != null) match.Leave(c, true);
				else c.Send(Command.Type.LeaveGame, new proLeaveGame { Uid = c.uuid });
			});
			On(Command.Type.VerifyIAP, (c, f) => c.Send(Command.Type.VerifyIAP, new proVerifyIAP { orderId = Frame.Deserialize<proVerifyIAP>(f.body).orderId, Gold = c.user.gold, Chicken = c.user.chicken }));

			foreach (Command.Type cmd in new[] { Command.Type.GameMove, Command.Type.GameIsAiming, Command.Type.GameIsShoot, Command.Type.GameIsShootOnce, Command.Type.GameIsMelee, Command.Type.GameIsMeleeOnce }) Relay<proGameAction>(cmd, null);
			Relay<proGameIsFire>(Command.Type.GameIsFire, null);
			Relay<proGameGetItem>(Command.Type.GameGetItem, null);
			Relay<proGameIndex>(Command.Type.GameUseItem, null);
			Relay<proGameIndex>(Command.Type.GameDropItem, null);
			Relay<proGameIndex>(Command.Type.GameSelectEmoji, null);
			Relay<proBase>(Command.Type.GameChangeItem, null);
			Relay<proGameValue>(Command.Type.GameAddHp, (p, m) => p.hp = Math.Min(p.hpMax, p.hp + m.Value));
			Relay<proGameValue>(Command.Type.GameAddMp, null);
			Relay<proGameDeadInfo>(Command.Type.GameDeadInfo, (p, m) => match.Die(p, match.Find(m.killerId)));
			Relay<proBase>(Command.Type.GameResurge, (p, m) => match.Resurge(p));
		}

		/// <summary>A request of a player of the match; from anyone else it is dropped.</summary>
		void InMatch(Client client, Action<Match.Player> action)
		{
			Match.Player p = match != null ? match.Find(client.uuid) : null;
			if (p != null && !p.left) action(p);
		}

		/// <summary>An action of a living player (a revival: of a dead one) goes to every player of the match
		/// with the actor's uid.</summary>
		void Relay<T>(Command.Type cmd, Action<Match.Player, T> apply)
		{
			On(cmd, (c, f) => InMatch(c, p =>
			{
				if (p.alive == (cmd == Command.Type.GameResurge) || match.over) return;
				T message = Frame.Deserialize<T>(f.body);
				typeof(T).GetField("Uid").SetValue(message, p.uid);
				SendAll(match.Present, cmd, message);
				if (apply != null) apply(p, message);
			}));
		}

		public class Match
		{
			public class Player
			{
				public Client client;
				public string uid;
				public float x, z;
				public int hp = Server.HpMax, hpMax = Server.HpMax, def, defMax = Server.DefMax;
				public bool alive = true, left, inPoison, inRadiate;
				/// <summary>Ticks of spawn protection left once in the scene (-1: not in it yet, 0: over).</summary>
				public int protect = -1;
				public int kills, rank;
				public Server server;

				/// <summary>In the battle scene: the reply tells when the zone first shrinks; protection runs.</summary>
				public void Enter()
				{
					if (protect < 0) protect = server.protectSeconds;
					client.Send(Command.Type.TellServerToEnterGame, new proTellServerToEnterGame { nextSpreadTime = server.match.spreadIn });
				}

				public void Move(proProperty message)
				{
					x = message.X;
					z = message.Z;
					message.Uid = uid;
					server.SendAll(server.match.Present.Where(c => c != client), Command.Type.Property, message);
				}
			}

			readonly Server m_server;
			readonly Random m_random = new Random(1);
			public readonly List<Player> players = new List<Player>();
			public int alive;
			public bool over;
			/// <summary>The zone: the safe circle now and the next one; ticks to the next spread, supply, bombing.</summary>
			public float safeRange = Server.SafeRange, centerX, centerZ;
			public float nextSafeRange, nextCenterX, nextCenterZ;
			public int spreadIn, supplyIn, bombingIn;
			int m_spreads;
			int m_nextItemId = 1000;

			public Match(Server server, List<Client> clients)
			{
				m_server = server;
				for (int i = 0; i < clients.Count; i++)
				{
					// Spawn points on a circle of 6 around the zone's centre.
					double angle = 2 * Math.PI * i / clients.Count;
					players.Add(new Player { server = server, client = clients[i], uid = clients[i].uuid, x = (float)Math.Round(6 * Math.Cos(angle), 2), z = (float)Math.Round(6 * Math.Sin(angle), 2) });
				}
				alive = players.Count;
				nextSafeRange = safeRange;
				spreadIn = server.firstSpreadSeconds;
				supplyIn = server.supplySeconds;
				bombingIn = server.bombingSeconds;
			}

			/// <summary>The connections still in the match.</summary>
			public IEnumerable<Client> Present { get { return players.Where(p => !p.left).Select(p => p.client); } }
			public bool Empty { get { return players.All(p => p.left); } }
			public Player Find(string uid) { return players.FirstOrDefault(p => p.uid == uid); }
			public bool Has(Client client) { return players.Any(p => p.client == client && !p.left); }

			/// <summary>One second: spawn protection ends, the zone's, the supplies' and the bombing's clocks,
			/// the radiation and poison damage.</summary>
			public void Tick()
			{
				foreach (Player p in players.Where(p => p.protect > 0 && !p.left))
				{
					if (--p.protect == 0) m_server.SendAll(Present, Command.Type.TellServerToBattleStart, new proTellServerToBattleStart { Uid = p.uid });
				}
				if (over) return;
				if (--spreadIn <= 0) Spread();
				if (--supplyIn <= 0) Supply();
				if (--bombingIn <= 0) Bombing();
				foreach (Player p in players.Where(p => p.alive && !p.left && (p.inRadiate || p.inPoison)).ToArray())
				{
					ChangeHp(p, -((p.inRadiate ? Server.RadiateDamage : 0) + (p.inPoison ? Server.PoisonDamage : 0)));
				}
			}

			/// <summary>The zone shrinks to the circle announced last; the next is 0.6 of it, its centre moved
			/// within the difference.</summary>
			void Spread()
			{
				float last = safeRange;
				safeRange = nextSafeRange;
				centerX = nextCenterX;
				centerZ = nextCenterZ;
				nextSafeRange = (float)Math.Round(Math.Max(2, safeRange * 0.6), 2);
				double angle = m_random.NextDouble() * 2 * Math.PI;
				float shift = (safeRange - nextSafeRange) * 0.5f;
				nextCenterX = (float)Math.Round(centerX + shift * Math.Cos(angle), 2);
				nextCenterZ = (float)Math.Round(centerZ + shift * Math.Sin(angle), 2);
				spreadIn = m_server.spreadSeconds;
				m_spreads++;
				m_server.SendAll(Present, Command.Type.Spread, new proSpread
				{
					safeRange = safeRange, nextSafeRange = nextSafeRange, nextSpreadTime = spreadIn,
					curCenterX = centerX, curCenterZ = centerZ, nextCenterX = nextCenterX, nextCenterZ = nextCenterZ,
					// The drawn circle closes from the last one in half the time to the next spread.
					spreadSpeed = Math.Max(0.1f, (last - safeRange) / Math.Max(1, m_server.spreadSeconds / 2)),
				});
			}

			/// <summary>What a broken box leaves; the supplies also place boxes and heal points.</summary>
			static readonly Defined.ItemType[] s_items =
			{
				Defined.ItemType.BloodBag, Defined.ItemType.Bandage, Defined.ItemType.Armor, Defined.ItemType.RepairKits,
				Defined.ItemType.Sword, Defined.ItemType.Pistol, Defined.ItemType.AutomaticRifle, Defined.ItemType.Shotgun,
			};
			static readonly Defined.ItemType[] s_supplies = s_items.Concat(new[] { Defined.ItemType.Box, Defined.ItemType.HealPoint }).ToArray();

			proItemInfo NewItem(Defined.ItemType[] kinds, float x, float z)
			{
				return new proItemInfo { Type = (int)kinds[m_random.Next(kinds.Length)], Id = m_nextItemId++, X = x, Z = z };
			}

			/// <summary>Three supplies (items, boxes, heal points) inside the safe circle.</summary>
			void Supply()
			{
				supplyIn = m_server.supplySeconds;
				var supply = new proSupply { isShow = true };
				for (int i = 0; i < 3; i++)
				{
					double angle = m_random.NextDouble() * 2 * Math.PI, r = m_random.NextDouble() * safeRange * 0.8;
					supply.itemLists.Add(NewItem(s_supplies, (float)Math.Round(centerX + r * Math.Cos(angle), 2), (float)Math.Round(centerZ + r * Math.Sin(angle), 2)));
				}
				m_server.SendAll(Present, Command.Type.Supply, supply);
			}

			/// <summary>A broken box leaves one or two items where it stood.</summary>
			public void BoxBreak(proBoxBreak message)
			{
				int count = 1 + m_random.Next(2);
				for (int i = 0; i < count; i++) message.itemLists.Add(NewItem(s_items, message.X + i, message.Z));
				m_server.SendAll(Present, Command.Type.BoxBreak, message);
			}

			/// <summary>A bombing on a living player's place; it hurts who is in it (the client tells, BombingDamage).</summary>
			void Bombing()
			{
				bombingIn = m_server.bombingSeconds;
				Player[] living = players.Where(p => p.alive && !p.left).ToArray();
				if (living.Length == 0) return;
				Player target = living[m_random.Next(living.Length)];
				m_server.SendAll(Present, Command.Type.Bombing, new proBombing { Radius = Server.BombingRadius, X = target.x, Z = target.z, warningTime = Server.BombingWarning, Damage = Server.BombingDamage });
			}

			/// <summary>A hit takes the shield first, then hp; all see the target's new hp and shield.</summary>
			public void Hit(Player attacker, proHit hit)
			{
				Player target = Find(hit.targetId);
				if (target == null || !target.alive || !attacker.alive || over || hit.Dmg <= 0) return;
				int shield = Math.Min(target.def, hit.Dmg);
				target.def -= shield;
				target.hp = Math.Max(0, target.hp - (hit.Dmg - shield));
				hit.Hp = target.hp;
				hit.Def = target.def;
				m_server.SendAll(Present, Command.Type.Hit, hit);
				if (target.hp == 0) Die(target, attacker);
			}

			/// <summary>Hp up (heal) or down (damage) within 0..hpMax; at 0 the player dies.</summary>
			public void ChangeHp(Player p, int value)
			{
				if (!p.alive || over) return;
				p.hp = Math.Max(0, Math.Min(p.hpMax, p.hp + value));
				m_server.SendAll(Present, Command.Type.UpdateHp, new proUpdateHp { Value = value, Uid = p.uid, Hp = p.hp, Def = p.def });
				if (p.hp == 0) Die(p, null);
			}

			public void ChangeDef(Player p, int value)
			{
				if (!p.alive || over) return;
				p.def = Math.Max(0, Math.Min(p.defMax, p.def + value));
				m_server.SendAll(Present, Command.Type.UpdateDef, new proUpdateHp { Value = value, Uid = p.uid, Hp = p.hp, Def = p.def });
			}

			/// <summary>A dead player back with full hp, no longer placed.</summary>
			public void Resurge(Player p)
			{
				p.alive = true;
				p.hp = p.hpMax;
				p.rank = 0;
				alive++;
			}

			/// <summary>The dead take the last place still free (ranks by the order of death); when one is left
			/// the match ends.</summary>
			public void Die(Player p, Player killer)
			{
				if (!p.alive || over) return;
				p.alive = false;
				p.hp = 0;
				p.rank = alive;
				alive--;
				if (killer != null && killer != p) killer.kills++;
				m_server.SendAll(Present, Command.Type.PlayerDead, new proPlayerDead { targetId = p.uid, killerId = killer != null ? killer.uid : "", Uid = p.uid, Alive = alive });
				if (alive <= 1) End();
			}

			/// <summary>The last one alive is first and the winner (none when the last one left); each player's
			/// account gets the match (gold by place and kills, the winner's chicken and win, within the daily
			/// limits) and each present player its statistics.</summary>
			void End()
			{
				over = true;
				Player winner = players.FirstOrDefault(p => p.alive);
				if (winner != null) winner.rank = 1;
				foreach (Player p in players)
				{
					User user = p.client.user;
					if (user == null) continue;
					Server.NewDay(user);
					int gold = Math.Min((players.Count - p.rank) * Server.RankGold + p.kills * Server.KillGold, Math.Max(0, Server.MaxDailyGetGold - user.dailyGetGold));
					int chicken = p == winner ? Math.Min(Server.WinChicken, Math.Max(0, Server.MaxDailyGetChicken - user.dailyGetChicken)) : 0;
					user.gold += gold;
					user.dailyGetGold += gold;
					user.chicken += chicken;
					user.dailyGetChicken += chicken;
					user.games++;
					user.kills += p.kills;
					if (p == winner) user.wins++;
					if (p.left) continue;
					p.client.Send(Command.Type.GetBattleStatis, new proGetBattleStatis
					{
						Rank = p.rank, Kill = p.kills, Gold = gold, Chicken = chicken,
						dailyGetGold = user.dailyGetGold, maxDailyGetGold = Server.MaxDailyGetGold, dailyGetChicken = user.dailyGetChicken, maxDailyGetChicken = Server.MaxDailyGetChicken,
					});
				}
				if (winner != null) m_server.SendAll(Present, Command.Type.GameWinner, new proBase { Uid = winner.uid });
			}

			/// <summary>Out of the match: a living player counts as dead; the player is told (LeaveGame) unless
			/// the connection is gone.</summary>
			public void Leave(Client client, bool answer)
			{
				Player p = players.FirstOrDefault(x => x.client == client && !x.left);
				if (p != null)
				{
					Die(p, null);
					p.left = true;
				}
				if (answer) client.Send(Command.Type.LeaveGame, new proLeaveGame { Uid = client.uuid });
			}
		}
	}
}
