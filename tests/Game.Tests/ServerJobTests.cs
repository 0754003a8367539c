/*
 * Drives the main menu's server-backed jobs end to end. Each test starts its own in-process Server
 * on a free loopback port and logs the game in as one device through Run.Login. It then clicks UI
 * paths and waits on game or server state, and asserts on DataCenter's save and state, on UI text
 * and on the server's user records. Click pairs a click, which must answer null, with an Until
 * condition, because the server's replies are applied over later frames and not at once.
 */
using System;
using GameServer;
using TALTATOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Run;

namespace Game.Tests
{
	/// <summary>The main menu's server jobs (J4..J11), against the server stand-in in-process.</summary>
	public class ServerJobTests : IDisposable
	{
		/// <summary>
		/// xUnit builds one instance of the class per test, so each test gets a fresh Server and no
		/// user record carries over between tests.
		/// </summary>
		readonly Server server = new Server();
		readonly Run run;

		public ServerJobTests()
		{
			// The server must be listening before Run.Login is handed its port.
			server.Start(ServerTests.FreePort());
			// dev-main is the uuid that later asserts use to index server.users.
			run = Run.Login(server.Port, "dev-main");
		}

		public void Dispose()
		{
			// WebSocketInstance is a singleton shared by all tests. It is closed before the server
			// stops, so the next test's login opens a fresh connection.
			WebSocketInstance.Instance.Close(false);
			server.Stop();
		}

		static string Text(string path) { return Run.Get<Text>(path).text; }
		static bool IsOpen(string panel) { return UIEventManger.Instance[panel].GetComponent<UIPanelControl>().IsOpen(); }

		void Click(string path, Func<bool> then)
		{
			// The click must answer null; Until then polls until the condition holds.
			Assert.Null(run.Do("click " + path));
			Until(then);
		}

		[Fact]
		public void J4_LoginFillsSaveStartsStoreAndAsksForAName()
		{
			Assert.Equal("UIGame", run.Do("scene"));
			// Login alone fills the save from the server: the start gold, 11 avatar entries, the
			// daily gold cap and the first product's price, and the name menu opens for the new
			// user.
			Assert.Equal(Server.StartGold, DataCenter.Save().Money);
			Assert.Equal(11, DataCenter.Save().avatarInfo.Count);
			Assert.Equal(Server.MaxDailyGetGold, DataCenter.Save().maxDailyGetGold);
			Assert.Equal("US$0.99", DataCenter.State().productIdMoneyList[0]);
			Assert.True(IsOpen("InputNameMenu"));
		}

		[Fact]
		public void J5_TheNameMenuSetsTheName()
		{
			run.Do("type Canvas/InputNameMenu/NameInput Ann");
			// The menu closing marks the rename reply as handled, so the label and the server
			// record are read only after it.
			Click("Canvas/InputNameMenu/ButtonOk", () => !IsOpen("InputNameMenu"));
			Assert.Equal("Ann", Text("Canvas/Main_Menu/PlayerName"));
			Assert.Equal("Ann", server.users["dev-main"].name);
		}

		[Fact]
		public void J6_WalletAndCatalogueRefresh()
		{
			// The server record is changed directly, so the wallet can only show 1234 if it
			// fetches the gold again.
			server.users["dev-main"].gold = 1234;
			Click("Canvas/Main_Menu/ButtonWallet", () => DataCenter.Save().Money == 1234);
			Click("Canvas/Main_Menu/ButtonShop", () => DataCenter.State().productIdList.Count == 6);
			// One frame lets the Gold label catch up with the save before it is read.
			run.Do("frames 1");
			Assert.Equal("1234", Text("Canvas/Main_Menu/Gold"));
		}

		[Fact]
		public void J7_DailyAwardOncePerDay()
		{
			Click("Canvas/Main_Menu/ButtonDaily", () => IsOpen("Iap_GetGoldMenu"));
			Assert.Equal("+" + Server.DailyAwardChicken, Text("Canvas/Iap_GetGoldMenu/Num"));
			run.Do("click Canvas/Iap_GetGoldMenu/ButtonOk");
			// A second claim on the same day shows +0, and Crystal still holds exactly one award,
			// so the award is not doubled.
			Click("Canvas/Main_Menu/ButtonDaily", () => IsOpen("Iap_GetGoldMenu"));
			Assert.Equal("+0", Text("Canvas/Iap_GetGoldMenu/Num"));
			Assert.Equal(Server.DailyAwardChicken, DataCenter.Save().Crystal);
		}

		[Fact]
		public void J8_SkinsListBuyAndSelect()
		{
			Click("Canvas/Main_Menu/ButtonSkin", () => IsOpen("ChangeSkin_Menu"));
			Assert.False(IsOpen("Main_Menu"));
			Assert.Equal("redHat 500 gold", Text("Canvas/ChangeSkin_Menu/List/Skin1"));
			Assert.Equal("bull 30 chicken", Text("Canvas/ChangeSkin_Menu/List/Skin10"));
			// Money falling to 500 after a 500-gold skin means the purse held 1000 before the
			// purchase.
			Click("Canvas/ChangeSkin_Menu/List/Skin1/Buy", () => DataCenter.Save().Money == 500);
			// A purchase also puts the skin on: the row gains owned and worn, and SkinGet names
			// it.
			Assert.Equal("redHat 500 gold owned worn", Text("Canvas/ChangeSkin_Menu/List/Skin1"));
			Assert.Equal("redHat", Text("Canvas/ChangeSkin_Menu/SkinGet/Text"));
			// 800 gold is more than the 500 left: the server refuses, the notice tells why.
			Click("Canvas/ChangeSkin_Menu/List/Skin3/Buy", () => Run.Find("UIGamePublic/Notice").activeSelf);
			Assert.Equal("Not enough gold.", Text("UIGamePublic/Notice/Content"));
			Assert.Equal(500, DataCenter.Save().Money);
			// Skin 0 is free and already owned, so Use switches back to it without a purchase.
			Click("Canvas/ChangeSkin_Menu/List/Skin0/Use", () => DataCenter.Save().CurAvatar == 0);
			Assert.Equal("none free owned worn", Text("Canvas/ChangeSkin_Menu/List/Skin0"));
			Assert.Null(run.Do("click Canvas/ChangeSkin_Menu/ButtonBack"));
			Assert.True(IsOpen("Main_Menu"));
		}

		[Fact]
		public void J9_RankingListsThePlayers()
		{
			// The other player is a bare socket that logs in, names itself and disconnects. Its
			// record stays on the server after the using block.
			using (var other = new ServerTests.Raw(server.Port, "dev-other"))
			{
				other.Ask<proLogin, proLogin>(Command.Type.Login, new proLogin());
				other.Ask<proSetUserName, proSetUserName>(Command.Type.SetUserName, new proSetUserName { userName = "Bob" });
			}
			// One win is set directly on the server record. The ranking shows it as a score of 100
			// against the main user's 0, putting the main user second.
			server.users["dev-other"].wins = 1;
			run.Do("type Canvas/InputNameMenu/NameInput Ann");
			Click("Canvas/InputNameMenu/ButtonOk", () => !IsOpen("InputNameMenu"));
			Click("Canvas/Main_Menu/ButtonRank", () => IsOpen("Rank_Menu"));
			Assert.Equal("1 Bob 100", Text("Canvas/Rank_Menu/List/Rank1"));
			Assert.Equal("2 Ann 0", Text("Canvas/Rank_Menu/List/Rank2"));
			Assert.Equal("2", Text("Canvas/Rank_Menu/MyRank"));
		}

		[Fact]
		public void J10_HeartbeatShowsTheLatency()
		{
			// Ten seconds pass before polling, so at least one heartbeat has measured a latency.
			run.Do("wait 10");
			Until(() => Text("Canvas/ShowLatency") != "");
			int latency = int.Parse(Text("Canvas/ShowLatency"));
			Assert.Equal(DataCenter.State().latency, latency);
			// Colour bands: below 45 green, below 100 yellow, otherwise red; a latency of 60 would
			// show yellow.
			Assert.Equal(latency < 45 ? Color.green : latency < 100 ? Color.yellow : Color.red, Run.Get<Text>("Canvas/ShowLatency").color);
		}

		[Fact]
		public void J11_KickedOffAndLostConnection()
		{
			// The same account logging in elsewhere: error 103 closes the socket.
			using (var other = new ServerTests.Raw(server.Port, "dev-main"))
			{
				other.Ask<proLogin, proLogin>(Command.Type.Login, new proLogin());
				Until(() => Run.Find("UIGamePublic/Notice").activeSelf);
			}
			Assert.Equal("Your account has logged in on another device.", Text("UIGamePublic/Notice/Content"));
			Assert.NotEqual(WebSocketInstance.WS_STATE.connected, WebSocketInstance.Instance.State);
			// Its button goes back to the login screen; log in again, then the server stops: the dialog; its
			// button goes back to the main menu.
			run.Do("click UIGamePublic/Notice/ButtonOk", "wait 1", "click ButtonLogin");
			// The notice's OK goes back to the login screen and ButtonLogin reconnects. The wait
			// needs both the UIGame scene and a connected socket.
			Until(() => run.Do("scene") == "UIGame" && WebSocketInstance.Instance.State == WebSocketInstance.WS_STATE.connected);
			run.Do("frames 2");
			server.Stop();
			// The dialog object may not exist yet, so it is checked for null before activeSelf is
			// read.
			Until(() => Run.Find("Canvas/UIDialog") != null && Run.Find("Canvas/UIDialog").activeSelf);
			Assert.Equal("Lost connection to the server.", Text("Canvas/UIDialog/Text"));
			Assert.Equal("OK", Text("Canvas/UIDialog/ButtonOk/Text"));
			// Unlike the kick notice, which went to the login screen, this dialog's OK stays in
			// UIGame and reopens the main menu.
			run.Do("click Canvas/UIDialog/ButtonOk", "frames 2");
			Assert.Equal("UIGame", run.Do("scene"));
			Assert.True(IsOpen("Main_Menu"));
		}
	}
}
