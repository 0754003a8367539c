/*
 * Exercises the store and the rewarded video against an in-process Server whose port is written
 * into IAPConfig. Each test registers a new AndroidIAP under the Android class name and keeps it
 * in Host.MenuScenes.billing; it stays unpaid until SetPaid(true) and keeps its receipt until the
 * receipt is deleted. Buy opens the shop, waits for the six products and clicks a row, and the
 * tests then read the order states from server.iap. Purchase drives IAPMono directly and records
 * each status. Dispose restores the port, the video placement and a new store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Billing;
using GameServer;
using LitJson;
using Syrolor.IAP;
using TALTATOR;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Run;

namespace Game.Tests
{
	/// <summary>The store (J28) and the rewarded video (J29) against the server stand-in in-process, and IAPMono's order states.</summary>
	public class StoreTests : IDisposable
	{
		const string Device = "dev-store";
		readonly Server server = new Server();
		Run run;

		public StoreTests()
		{
			int port = ServerTests.FreePort();
			server.Start(port);
			// The game's IAP client reads its port from this static field; Dispose puts back the
			// port of IAPServer.Url.
			IAPConfig.Port = port.ToString();
			NewStore();
		}

		/// <summary>The device's store starts afresh (the host registers one plugin a process): unpaid, no receipts.</summary>
		static void NewStore()
		{
			// The same object is registered and kept, so tests can mark it paid or read its
			// receipt.
			AndroidJavaClass.Register("com.syrolorgame.iap.AndroidIAP", Host.MenuScenes.billing = new AndroidIAP(Host.MenuScenes.catalogue));
		}

		public void Dispose()
		{
			// The placement's content flag is static, so it is turned off for the next test.
			TJPlacement.SetContentAvailable("ChickenMenu", false);
			IAPConfig.Port = IAPServer.Url.Port.ToString();
			WebSocketInstance.Instance.Close(false);
			server.Stop();
			NewStore();
			// Any exception the game recorded during the test fails it here.
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>Starts at the login screen and logs in.</summary>
		void Login() { run = Run.Login(server.Port, Device); }

		static string Text(string path) { return Run.Get<Text>(path).text; }
		static bool Connecting { get { return Run.Find("UIGamePublic/Connecting").activeSelf; } }

		void Buy(string product)
		{
			run.Do("click Canvas/Main_Menu/ButtonShop");
			// The product list comes from the server; six entries mean the catalogue has arrived,
			// and one more frame builds the rows.
			Until(() => DataCenter.State().productIdList.Count == 6);
			run.Do("frames 1", "click Canvas/Shop_Menu/List/" + product + "/Buy");
		}

		[Fact]
		public void J28_APurchaseIsCancelledByDefaultAndGrantsNothing()
		{
			Login();
			Buy("gold_1000");
			Assert.Equal("1000 gold US$0.99", Text("Canvas/Shop_Menu/List/gold_1000/Text"));
			// The connecting overlay shows as soon as Buy is pressed and hides when the flow ends.
			Assert.True(Connecting);
			Until(() => !Connecting);
			run.Do("wait 1");
			Assert.Equal(Server.StartGold, DataCenter.Save().Money);
			Assert.Equal(Server.StartGold, server.users[Device].gold);
			// An unpaid store leaves the order Created, grants no gold on either side and keeps no
			// receipt.
			Assert.Equal(IapService.OrderState.Created, server.iap.orders.Values.Single().state);
			Assert.Null(Host.MenuScenes.billing.getReceiptPayload());
		}

		[Fact]
		public void J28_APaidPurchaseGrowsTheBalanceByTheProductsGold()
		{
			Login();
			Host.MenuScenes.billing.SetPaid(true);
			Buy("gold_6000");
			// The wait needs both the new balance and the overlay gone, so the whole flow is over
			// and not just the grant.
			Until(() => DataCenter.Save().Money == Server.StartGold + 6000 && !Connecting);
			Assert.Equal(Server.StartGold + 6000, server.users[Device].gold);
			Assert.Equal(IapService.OrderState.Delivered, server.iap.orders.Values.Single().state);
		}

		[Fact]
		public void J28_APurchaseLeftUnverifiedIsFinishedAtTheNextLogin()
		{
			Login();
			AndroidIAP store = Host.MenuScenes.billing;
			store.SetPaid(true);
			Buy("gold_1000");
			// The game closes while the store pays; the device's store keeps the receipt.
			Assert.NotNull(store.getReceiptPayload());
			Login();
			Until(() => DataCenter.Save().Money == Server.StartGold + 1000);
			Assert.Equal(IapService.OrderState.Delivered, server.iap.orders.Values.Single().state);
		}

		[Fact]
		public void J28_TheDemoStoresButtonsRunTheSameFlow()
		{
			run = new Run("--scene", "DemoStore");
			Text log = Run.Get<Text>("Canvas/Log");
			run.Do("click Canvas/LoadProduct", "frames 2");
			Assert.EndsWith("US$4.99", log.text);
			run.Do("click Canvas/Buy");
			// Each step is awaited by its own log line; the two Buy clicks leave two orders on the
			// server.
			Until(() => log.text.Contains("用户取消购买！"));
			Host.MenuScenes.billing.SetPaid(true);
			run.Do("click Canvas/Buy");
			Until(() => log.text.Contains("凭据验证成功！"));
			run.Do("click Canvas/CheckState", "click Canvas/CompleteOrder");
			Until(() => log.text.Contains("购买成功！"));
			// Completing the order deletes the receipt.
			Assert.Null(Host.MenuScenes.billing.getReceiptPayload());
			Assert.Equal(2, server.iap.orders.Count);
		}

		[Fact]
		public void J28_CheckStateBeforeAPurchaseIsLoggedAndTheDemoGoesOn()
		{
			run = new Run("--scene", "DemoStore");
			run.Do("click Canvas/CheckState");
			// The handler's exception is logged, as Unity's event system does, and the game runs on.
			Assert.IsType<ArgumentNullException>(Assert.Single(Engine.Exceptions));
			Engine.Exceptions.Clear();
			run.Do("click Canvas/LoadProduct", "frames 2");
			Assert.EndsWith("US$4.99", Run.Get<Text>("Canvas/Log").text);
		}

		[Fact]
		public void J29_ACompletedVideoPaysGoldAndStartsTheCooldown()
		{
			Login();
			TapjoyControl tap = TapjoyControl.Instance; // as the login screen does
			run.Do("click Canvas/Main_Menu/ButtonShop", "frames 5");
			Assert.Equal("+" + Server.AdAwardGold, Text("Canvas/Shop_Menu/AdGold"));
			// No content: the button shows nothing.
			run.Do("click Canvas/Shop_Menu/ButtonAd", "frames 2");
			// Completing a video that was never shown pays nothing, so the balance stays at the
			// start gold.
			TJPlacement.CompleteVideo("ChickenMenu");
			run.Do("frames 5");
			Assert.Equal(Server.StartGold, DataCenter.Save().Money);
			TJPlacement.SetContentAvailable("ChickenMenu", true);
			run.Do("frames 2", "click Canvas/Shop_Menu/ButtonAd", "frames 2");
			TJPlacement.CompleteVideo("ChickenMenu");
			Until(() => DataCenter.Save().Money == Server.StartGold + Server.AdAwardGold);
			// A paid video sets AdTime to the cooldown, and one frame later the shop label shows
			// the award with the seconds left.
			Assert.Equal(Server.AdAwardCooldown, DataCenter.Save().AdTime);
			Assert.Equal("+" + Server.AdAwardGold, Text("Canvas/Iap_GetGoldMenu/Num"));
			run.Do("frames 1");
			Assert.Equal("+" + Server.AdAwardGold + " in " + Server.AdAwardCooldown + " s", Text("Canvas/Shop_Menu/AdGold"));
		}

		/// <summary>IAPMono's statuses for one purchase of the device's user; between: what runs before the frames.</summary>
		List<IAPMono.IAPStatus> Purchase(string product, string user = Device, Action between = null)
		{
			var statuses = new List<IAPMono.IAPStatus>();
			JsonData data = new JsonData();
			data["userId"] = user;
			data["productId"] = product;
			// The chained assignment gives pf, region and verify_exts the same empty string.
			data["pf"] = data["region"] = data["verify_exts"] = "";
			IAPMono.Instance.StartIAP(data, (status, extra) => statuses.Add(status));
			// between runs after StartIAP but before any frame, so it sees the first purchase
			// still in progress.
			if (between != null) between();
			// Twenty frames with sleeps of at least 2 ms each give the server's reply at least 40
			// ms to arrive.
			for (int i = 0; i < 20; i++)
			{
				Engine.RunFrames(1);
				Thread.Sleep(2);
			}
			return statuses;
		}

		[Fact]
		public void IapMonoOrderStates()
		{
			Login();
			List<IAPMono.IAPStatus> second = null;
			// The purchase started inside the first one gets IsBuying; the first, on an unpaid
			// store, ends with UserCancel.
			Assert.Equal(new[] { IAPMono.IAPStatus.UserCancel }, Purchase("gold_1000", between: () => second = Purchase("gold_1000")));
			Assert.Equal(new[] { IAPMono.IAPStatus.IsBuying }, second);
			// An empty user id ends the flow with Close, and an unknown product ends it with
			// BuyFailed.
			Assert.Equal(new[] { IAPMono.IAPStatus.Close }, Purchase("gold_1000", user: ""));
			Assert.Equal(new[] { IAPMono.IAPStatus.BuyFailed }, Purchase("no_such_product"));
			Host.MenuScenes.billing.SetPaid(true);
			// The service loses the order: the receipt stays for later.
			Assert.Equal(new[] { IAPMono.IAPStatus.ReceiptCommitError }, Purchase("gold_1000", between: () => server.iap.orders.Clear()));
			Assert.True(IAPMono.Instance.HasUnfinishedIAP());
			// The receipt left by the failed commit is deleted, so the next purchase starts
			// without it.
			Host.MenuScenes.billing.deleteReceipt(Host.MenuScenes.billing.getReceiptPayload());
			// Verified, then bought once the order is completed (the receipt deleted).
			List<IAPMono.IAPStatus> statuses = Purchase("gold_1000");
			Assert.Equal(new[] { IAPMono.IAPStatus.ReceiptVerifySuccess }, statuses);
			// CompleteOrder takes the order id as JSON, read from the single order on the server.
			// The second status arrives only after the grant.
			IAPMono.Instance.CompleteOrder("{\"orderId\":\"" + server.iap.orders.Values.Single().orderId + "\"}");
			Until(() => statuses.Count == 2);
			Assert.Equal(IAPMono.IAPStatus.BuySuccess, statuses[1]);
			Assert.Equal(Server.StartGold + 1000, server.users[Device].gold);
		}
	}
}
