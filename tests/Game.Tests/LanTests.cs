using System.Linq;
using TALTATOR;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The LAN game (J25): the select screen's enter button starts the UNet host into TestOccupy, and
	/// the rules the occupy match rests on: commands and RPCs, synced values reaching the HUD, the
	/// zone's team counts, the props' refresh and the HUD's stop key.
	/// </summary>
	public class LanTests
	{
		/// <summary>Picks a hero, a team and TestOccupy on the select screen, then enters as the LAN host.</summary>
		static Run Lan(string team = "Red", string scene = "TestOccupy")
		{
			var run = new Run("--scene", "TestSelectHero");
			lock (Debug.log) Debug.log.Clear();
			run.Do("click 2", "click " + team, "click " + scene, "click Enter", "wait 1");
			return run;
		}

		static Player Player { get { return GameLogic.Instance.player; } }
		static SyncGameData Sync { get { return Run.Get<SyncGameData>("SyncGameData"); } }
		static Component Controller { get { return Run.Find("OccupyPoint").GetComponents<MonoBehaviour>().First(c => c.GetType().Name == "OccupyPointController"); } }
		static int Count(string team) { return (int)Controller.GetType().GetField(team).GetValue(Controller); }
		static void MoveTo(Vector3 position) { Player.GetTransform().position = Player.serverPosition = position; }

		[Fact]
		public void J25_EnterStartsTheHostIntoTheOccupyMatchWithThePlayerSpawned()
		{
			var run = Lan("Blue");
			string[] callbacks = Debug.log.Where(l => l.StartsWith("----")).ToArray();
			Assert.Equal(new[] { "OnStartServer", "OnStartHost", "OnStartClient", "ServerChangeScene", "OnServerConnect", "OnClientConnect",
				"OnServerSceneChanged", "OnClientSceneChanged", "OnServerReady", "OnServerAddPlayer 2" }.Select(c => "----" + c + "---"), callbacks);
			Assert.Equal("TestOccupy", run.Do("scene"));
			// The UNet player is the chosen hero's prefab, the host's local player; the match's player is that hero on blue.
			GameObject spawned = NetworkServer.connections.Single().playerControllers.Single().gameObject;
			Assert.Equal("Youngman(Clone)", spawned.name);
			Assert.True(spawned.GetComponent<NetworkIdentity>().isLocalPlayer);
			Assert.IsType<PlayerYoungman>(Player);
			Assert.Equal(Defined.GroupType.Team2, Player.groupType);
			Assert.Equal(Run.Find("PlayerSpawnPointBlue").transform.position, Player.GetTransform().position);
			Assert.True(Sync.isServer);
			Assert.Contains("OccupyPanel", run.Do("screen UI"));
			Assert.EndsWith("localClient\n1</color>", Run.Get<Text>("UI/NetworkEnter/textConnectList").text);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void CommandsSetTheSyncedValuesThatReachTheOccupyHud()
		{
			var run = Lan();
			Sync.SyncTeam1Score = 42;
			Sync.SyncTeam2Score = 7;
			Sync.SyncOccupyBelong = (int)Defined.GroupType.Team1;
			Sync.SyncCursorProgress = 1f;
			run.Do("frames 2");
			Assert.Equal("42", Run.Get<Text>("UI/OccupyPanel/textTeam1").text);
			Assert.Equal("7", Run.Get<Text>("UI/OccupyPanel/textTeam2").text);
			// Owned by the player's team: the zone turns green; the bar eases toward the full side.
			Assert.Equal(new Color(0.1f, 0.8f, 0.1f, 0.2f), Run.Get<SpriteRenderer>("OccupyPoint").color);
			float first = Run.Get<Scrollbar>("UI/OccupyPanel/scrollbar").value;
			run.Do("wait 1");
			Assert.InRange(first, 0.01f, 0.99f);
			Assert.True(Run.Get<Scrollbar>("UI/OccupyPanel/scrollbar").value > 0.99f);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheZoneCountsEachTeamsPlayersWhileTheyAreInside()
		{
			var run = Lan();
			Assert.Equal(0, Count("team1PlayerCount"));
			MoveTo(Run.Find("OccupyPoint").transform.position);
			run.Do("frames 2");
			Assert.Equal(1, Count("team1PlayerCount"));
			Assert.Equal(0, Count("team2PlayerCount"));
			MoveTo(new Vector3(-3, 0, 0));
			run.Do("frames 2");
			Assert.Equal(0, Count("team1PlayerCount"));
			// One who dies inside is no longer counted.
			MoveTo(Run.Find("OccupyPoint").transform.position);
			run.Do("frames 2");
			Player.hp = 0;
			run.Do("frames 2");
			Assert.Equal(0, Count("team1PlayerCount"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void EverySixtySecondsTheCommandAndRpcRefreshTheTakenProps()
		{
			var run = Lan();
			GameObject prop = Run.Find("Props/Prop0");
			Assert.True(prop.GetComponent<Prop>().Active);
			MoveTo(prop.transform.position);
			run.Do("frames 2");
			Assert.False(prop.GetComponent<Prop>().Active);
			MoveTo(new Vector3(-3, 0, 0));
			run.Do("wait 57");
			Assert.False(prop.GetComponent<Prop>().Active);
			run.Do("wait 2");
			Assert.True(prop.GetComponent<Prop>().Active);
			Assert.True(prop.transform.GetChild(0).gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheServerHeroButtonSwitchesTheHostsPlayerPrefabInTurn()
		{
			var run = Lan();
			run.Do("click ServerHero");
			Assert.Equal("1", Run.Get<Text>("severHeroText").text);
			Assert.Same(OMH2NetworkManager.Instance.spawnPrefabs[1], OMH2NetworkManager.Instance.playerPrefab);
			Assert.Equal(1, DataCenter.State().selectHeroIndex);
			run.Do("click ServerHero", "click ServerHero", "click ServerHero");
			Assert.Equal("0", Run.Get<Text>("severHeroText").text);
			Assert.Same(OMH2NetworkManager.Instance.spawnPrefabs[0], OMH2NetworkManager.Instance.playerPrefab);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J25_TheHudsStopKeyStopsTheHostAndEndsTheMatch()
		{
			var run = Lan();
			lock (Debug.log) Debug.log.Clear();
			run.Do("key X", "wait 1");
			Assert.Equal(new[] { "OnStopHost", "OnStopServer", "OnStopClient" }.Select(c => "----" + c + "---"), Debug.log.Where(l => l.StartsWith("----")));
			Assert.Equal(GameLogic.State.GameOver, GameLogic.Instance.GameState);
			// No client is left, and the client's objects are gone: the synced data and the UNet player.
			Assert.EndsWith(">0</color>", Run.Get<Text>("UI/NetworkEnter/textConnectList").text);
			string screen = run.Do("screen");
			Assert.DoesNotContain("SyncGameData", screen);
			Assert.DoesNotContain("Youngman(Clone)", screen);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void J25_AFlagMatchsArrowsStayQuietOnceTheHostStopsAndThePlayerIsGone()
		{
			var run = Lan(scene: "TestFlag");
			run.Do("key X", "wait 1");
			Assert.Null(GameLogic.Instance.player);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
