using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using WebSocketSharp;
using Xunit;

namespace Game.Tests
{
	/// <summary>The lobby, the online Survival match, the remote players and the bots (J12..J15), against
	/// the server stand-in in-process (its clock ticking every 50 ms) with a second player as a bare socket.</summary>
	public class OnlineTests : IDisposable
	{
		readonly Server server = new Server { tickMs = 50, countdownSeconds = 2, minPlayers = 2, protectSeconds = 2, firstSpreadSeconds = 3, spreadSeconds = 1000, supplySeconds = 1000, bombingSeconds = 1000 };
		readonly int port = ServerTests.FreePort();
		readonly Run run;
		readonly List<Bot> bots = new List<Bot>();

		public OnlineTests()
		{
			server.Start(port);
			// An object that reaches a singleton when destroyed, destroyed after it (as a new run does with
			// the last run's objects), leaves a new one outside the world: the last run's objects go newest
			// first, and such a singleton goes too.
			Clear();
			foreach (GameObject single in new[] { wsProtocalManager.Instance.gameObject, WebSocketInstance.Instance.gameObject, UIEventManger.Instance.gameObject })
			{
				if (!Engine.Roots.Contains(single)) UnityEngine.Object.DestroyImmediate(single);
			}
			run = Run.Login(port, "dev-a");
			server.users["dev-a"].name = "Ann";
		}

		public void Dispose()
		{
			Clear();
			foreach (Bot bot in bots) bot.Dispose();
			WebSocketInstance.Instance.Close(false);
			server.Stop();
		}

		static void Clear()
		{
			foreach (GameObject root in Engine.Roots.Reverse()) UnityEngine.Object.DestroyImmediate(root);
		}

		/// <summary>Another player: a bare socket that logs in, names itself and keeps what it is sent.</summary>
		class Bot : IDisposable
		{
			readonly WebSocket ws;
			public readonly string uuid;
			public readonly ConcurrentQueue<Frame> got = new ConcurrentQueue<Frame>();

			public Bot(int port, string uuid, string name)
			{
				this.uuid = uuid;
				ws = new WebSocket("ws://127.0.0.1:" + port + "/");
				ws.OnMessage += (s, e) => { Frame f; if (Frame.TryParse(e.RawData, out f)) got.Enqueue(f); };
				ws.Connect();
				Send(Command.Type.Login, new proLogin());
				Send(Command.Type.SetUserName, new proSetUserName { userName = name });
			}

			public void Send<T>(Command.Type cmd, T message) { ws.Send(Frame.Build((short)cmd, 0, uuid, Frame.Serialize(message))); }
			public T Last<T>(Command.Type cmd) { return Frame.Deserialize<T>(got.Last(f => f.command == (short)cmd).body); }
			public bool Got(Command.Type cmd) { return got.Any(f => f.command == (short)cmd); }
			public void Dispose() { ws.Close(); }
		}

		Bot NewBot(string uuid, string name)
		{
			var bot = new Bot(port, uuid, name);
			bots.Add(bot);
			Until(() => server.users.ContainsKey(uuid) && server.users[uuid].name == name);
			return bot;
		}

		/// <summary>Runs frames until the condition holds (the server answers on its own threads).</summary>
		static void Until(Func<bool> condition, int frames = 600) { Run.Until(condition, frames); }

		static string Text(string path) { GameObject go = Run.Find(path); return go != null ? go.GetComponent<Text>().text : null; }
		static bool IsOpen(string panel) { return UIEventManger.Instance[panel].GetComponent<UIPanelControl>().IsOpen(); }

		/// <summary>Ann (this game) and Bob (a bot) search; the countdown starts the match in the battle scene.</summary>
		Bot IntoMatch()
		{
			run.Do("click Canvas/Main_Menu/ButtonPlay");
			Until(() => IsOpen("StartGame_Menu") && Text("Canvas/StartGame_Menu/List/Player1") == "Ann");
			Bot bob = NewBot("dev-b", "Bob");
			bob.Send(Command.Type.Search, new proSearch());
			Until(() => run.Do("scene") == Host.OnlineScenes.BattleScene && GameLogic.Instance != null && GameLogic.Instance.player != null, 1500);
			Assert.Equal(new[] { "dev-a", "dev-b" }, GameLogic.Instance.allPlayer.Keys.OrderBy(k => k));
			return bob;
		}

		static Character Remote(string uid) { return GameLogic.Instance.allPlayer[uid]; }

		[Fact]
		public void J12_PlaySearchesTheLobbyListsCountsDownAndStarts()
		{
			run.Do("click Canvas/Main_Menu/ButtonPlay");
			Until(() => IsOpen("StartGame_Menu") && Text("Canvas/StartGame_Menu/List/Player1") == "Ann");
			Assert.False(IsOpen("Main_Menu"));
			Assert.Equal("1 / 2", Text("Canvas/StartGame_Menu/PlayerCount"));
			Bot bob = NewBot("dev-b", "Bob");
			bob.Send(Command.Type.Search, new proSearch());
			Until(() => Text("Canvas/StartGame_Menu/List/Player2") == "Bob" && Text("Canvas/StartGame_Menu/Time") != "" && bob.Got(Command.Type.ListPlayers));
			Assert.Equal("Ann", bob.Last<proListPlayers>(Command.Type.ListPlayers).allPlayers[0].userName);
			Until(() => run.Do("scene") == Host.OnlineScenes.BattleScene, 1500);
			Assert.Equal(Defined.GameMode.Survival, DataCenter.State().gameMode);
			LobbyPlayerData ann = DataCenter.State().lobbyAllPlayer["dev-a"];
			Assert.Equal(new Vector3(6, 0, 0), ann.position);
			Assert.Equal(Server.HpMax, ann.hp);
		}

		[Fact]
		public void J12_TheLobbysBackButtonLeaves()
		{
			Bot bob = NewBot("dev-b", "Bob");
			server.minPlayers = 3;
			bob.Send(Command.Type.Search, new proSearch());
			Until(() => server.room.Count == 1);
			run.Do("click Canvas/Main_Menu/ButtonPlay");
			Until(() => Text("Canvas/StartGame_Menu/List/Player2") == "Ann");
			run.Do("click Canvas/StartGame_Menu/ButtonBack");
			Until(() => IsOpen("Main_Menu") && !IsOpen("StartGame_Menu"));
			Assert.Empty(DataCenter.State().lobbyAllPlayer);
			Until(() => bob.Got(Command.Type.Leave));
			Assert.Equal("dev-a", bob.Last<proLeave>(Command.Type.Leave).Uid);
			Assert.Single(server.room);
		}

		[Fact]
		public void J13_TheServerDrivesTheMatchToTheEnd()
		{
			server.supplySeconds = 4;
			Bot bob = IntoMatch();
			server.supplySeconds = 1000;
			Player me = GameLogic.Instance.player;
			Until(() => bob.Got(Command.Type.TellServerToBattleStart) && !me.isGod);
			// Bob's place moves Bob here; the zone and the supplies come on the server's clock.
			bob.Send(Command.Type.Property, new proProperty { X = 3, Z = 4 });
			Until(() => Remote("dev-b").serverPosition == new Vector3(3, 0, 4));
			Until(() => DataCenter.State().survivalSafeRange == Server.SafeRange && DataCenter.State().survivalNextSafeRange == 24f);
			Until(() => GameLogic.Instance.supplyWave > 0);
			// Bob's hits lower my hp from the server's state, then kill me: defeat, rank 2.
			bob.Send(Command.Type.Hit, new proHit { targetId = "dev-a", Dmg = 30 });
			Until(() => me.hp == 70);
			bob.Send(Command.Type.Hit, new proHit { targetId = "dev-a", Dmg = 100 });
			Until(() => GameLogic.Instance.uiDefeatPanel.activeSelf);
			Assert.Equal(2, DataCenter.State().battleStatistic.rank);
			Assert.Equal(1, bob.Last<proGetBattleStatis>(Command.Type.GetBattleStatis).Rank);
			Assert.Equal(1, server.users["dev-b"].wins);
			run.Do("click UI/DefeatPanel/ButtonBack");
			Until(() => run.Do("scene") == "UIGame", 1500);
		}

		[Fact]
		public void J11_LostConnectionInAMatchShowsTheDialog()
		{
			IntoMatch();
			server.Stop();
			// The dialog shows in the match; its button goes back to the main menu.
			Until(() => Run.Find("UI/UIDialog").activeSelf && Text("UI/UIDialog/Text") == "Lost connection to the server.");
			run.Do("click UI/UIDialog/ButtonOk");
			Until(() => run.Do("scene") == "UIGame" && IsOpen("Main_Menu"));
		}

		static Vector3[] Boxes() { return UnityEngine.Object.FindObjectsOfType<OMH2BindObject>().Where(b => b.GetObject() is Box).Select(b => b.transform.position).ToArray(); }
		static GameItem HealPoint() { return UnityEngine.Object.FindObjectsOfType<GameItemTrigger>().Select(t => t.gameItem).FirstOrDefault(i => i != null && i.type == Defined.ItemType.HealPoint && i.GetTransform.position.x < 9); }

		[Fact]
		public void J13_SuppliesBringBoxesToBreakAndHealPoints()
		{
			server.supplySeconds = 1;
			Bot bob = IntoMatch();
			Player me = GameLogic.Instance.player;
			// Supplies until a box and a heal point lie on the upper ground (x < 9).
			Until(() => Boxes().Any(b => b.x < 9) && HealPoint() != null && !me.isGod);
			server.supplySeconds = 1000;
			// A box broken by melee beside it leaves what the server drops there, and I pick it up.
			Vector3 box = Boxes().First(b => b.x < 9);
			me.GetTransform().position = box - new Vector3(1, 0, 0);
			run.Do("stick MeleeJoystick 1 0");
			Until(() => !Boxes().Contains(box) && bob.Got(Command.Type.BoxBreak));
			run.Do("stick MeleeJoystick 0 0");
			var drops = bob.Last<proBoxBreak>(Command.Type.BoxBreak).itemLists.Select(i => i.Id).ToList();
			Until(() => new GameItem[] { me.currentItem[0], me.m_weaponManager.CurrentMeleeWeapon, me.m_weaponManager.CurrentRangedWeapon }.Any(i => i != null && drops.Contains(i.Id)));
			// Standing in a heal point raises hp.
			bob.Send(Command.Type.Hit, new proHit { targetId = "dev-a", Dmg = 30 });
			Until(() => me.hp == 70);
			me.GetTransform().position = HealPoint().GetTransform.position;
			Until(() => me.hp == 100);
		}

		[Fact]
		public void J13_LeavingAOnePlayerMatchWinsNothing()
		{
			server.minPlayers = 1;
			run.Do("click Canvas/Main_Menu/ButtonPlay");
			Until(() => run.Do("scene") == Host.OnlineScenes.BattleScene && GameLogic.Instance != null && GameLogic.Instance.player != null, 1500);
			// The game quits at once (its connection goes with it) and starts again: no chicken, no win.
			var again = Run.Login(port, "dev-a");
			Assert.Null(server.match);
			again.Do("click Canvas/Main_Menu/ButtonRank");
			Until(() => Text("Canvas/Rank_Menu/MyStats") == "1 / 0 / 0");
			Assert.Equal("0", Text("Canvas/Main_Menu/Chicken"));
		}

		[Fact]
		public void Match_TheLastAliveWins()
		{
			Bot bob = IntoMatch();
			bob.Send(Command.Type.UpdateHp, new proUpdateHp { Value = -Server.HpMax });
			Until(() => GameLogic.Instance.uiWinPanel.activeSelf);
			Assert.Equal(1, DataCenter.State().battleStatistic.rank);
			Assert.True(DataCenter.State().battleStatistic.isWin);
			Assert.Equal(2, bob.Last<proGetBattleStatis>(Command.Type.GetBattleStatis).Rank);
			Assert.Equal(1, bob.Last<proPlayerDead>(Command.Type.PlayerDead).Alive);
		}

		[Fact]
		public void J14_ActionsAreRelayedAndDriveThePlayerTheyName()
		{
			Bot bob = IntoMatch();
			Player me = GameLogic.Instance.player;
			float myZ = me.GetTransform().position.z;
			// My stick moves my hero through the server, and the other player is told.
			run.Do("stick MoveJoystick 0 1");
			Until(() => me.isMove);
			run.Do("wait 1", "stick MoveJoystick 0 0");
			Until(() => bob.Got(Command.Type.GameMove) && !me.isMove);
			Assert.True(me.GetTransform().position.z > myZ + 2);
			proGameAction move = Frame.Deserialize<proGameAction>(bob.got.First(f => f.command == (short)Command.Type.GameMove).body);
			Assert.Equal("dev-a", move.Uid);
			Assert.True(move.isOn && move.Z > 0.9f);
			// Bob's actions drive Bob's hero here, 12 units away (within sight): a smooth walk north...
			Character b = Remote("dev-b");
			bob.Send(Command.Type.GameMove, new proGameAction { isOn = true, Z = 1 });
			Until(() => b.isMove);
			for (int i = 0; i < 5; i++)
			{
				float z = b.GetTransform().position.z;
				run.Do("wait 0.5");
				Assert.True(b.GetTransform().position.z > z + 2, "step " + i);
			}
			bob.Send(Command.Type.GameMove, new proGameAction { isOn = false, Z = 1 });
			Until(() => !b.isMove);
			// ...a melee that lasts 2 s, a shot and a heal.
			bob.Send(Command.Type.GameIsMelee, new proGameAction { isOn = true, X = -1 });
			Until(() => b.isMelee && b.FaceDirection == new Vector3(-1, 0, 0));
			run.Do("wait 1.9");
			Assert.Equal("Attack", b.GetCurrentAIState().name);
			bob.Send(Command.Type.GameIsMelee, new proGameAction { isOn = false });
			bob.Send(Command.Type.GameIsShoot, new proGameAction { isOn = true, Z = 1, isLock = true });
			Until(() => b.isShoot && b.FaceDirection == new Vector3(0, 0, 1) && b.isLockFaceDirection);
			b.hp = 50;
			bob.Send(Command.Type.GameAddHp, new proGameValue { Value = 20 });
			Until(() => b.hp == 70);
		}

		[Fact]
		public void J15_RobotsLogInSearchAndAreRemoved()
		{
			server.minPlayers = 100;
			run.Do("click Canvas/ButtonRobots", "click Canvas/RobotManager/ButtonSpawn");
			Until(() => server.room.Count >= 3);
			run.Do("click Canvas/RobotManager/ButtonSpawn");
			int robots = int.Parse(Text("Canvas/RobotManager/Number"));
			Assert.True(robots >= 3);
			Assert.All(server.room, c => Assert.Equal(c.uuid, c.user.name));
			run.Do("click Canvas/RobotManager/ButtonRemove");
			Until(() => server.room.Count == 0);
		}
	}
}
