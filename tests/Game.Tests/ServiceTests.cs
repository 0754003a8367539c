/*
 * Tests the share, account, WeChatManager and developer-tool scenes, the XXTEA helper, and the
 * error answers of the account service. The constructor clears a private static instance field on
 * three types by reflection, then opens the ShareTest scene, so each test begins with no manager
 * built and no config read. Tests that need the account service call StartAccounts, which points
 * the game's server config at a free port and then starts a Server there; Dispose stops the server
 * only if one was started. Wait runs frames until a callback has written its answer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Syrolor;
using SyrolorGame.JSON;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Share (J30), accounts (J31), WeChat (J32), the developer tools (J33), and the rules they rest on.</summary>
	public class ServiceTests : IDisposable
	{
		readonly Run run;
		/// <summary>
		/// Stays null until StartAccounts runs; Dispose checks it.
		/// </summary>
		GameServer.Server server;

		public ServiceTests()
		{
			// A new run starts as a new process would: no account or WeChat manager, no TAConfig read yet.
			foreach (Type t in new[] { typeof(SyrolorAccountManager), typeof(WeChatManager), typeof(TAConfig) })
				t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			run = new Run("--scene", "ShareTest");
		}

		public void Dispose()
		{
			if (server != null) server.Stop();
		}

		/// <summary>The server stand-in's account service on a free loopback port, and the game's Server.json pointed at it.</summary>
		GameServer.AccountService StartAccounts()
		{
			int port = ServerTests.FreePort();
			// The config is redirected before the server starts, so the game's account calls reach
			// this port.
			Run.PointServersAt(port);
			server = new GameServer.Server();
			server.Start(port);
			return server.account;
		}

		static string Wait(Func<string> answer)
		{
			// At most 100 frames are run. A still-null answer then fails NotNull. The delegate is
			// read again after the loop, so it must keep returning the same value.
			for (int i = 0; i < 100 && answer() == null; i++) Engine.RunFrames(1);
			Assert.NotNull(answer());
			return answer();
		}

		[Fact]
		public void J30_ShareSendsTheUrlAndTheWrittenCapture()
		{
			// Clearing the list puts the URL share at index 0 and the capture's share at index 1.
			SyrolorSDK.NativeShare.shared.Clear();
			run.Do("click ShareURL");
			Assert.StartsWith("url Share To: http://", SyrolorSDK.NativeShare.shared[0]);

			string path = Application.persistentDataPath + "/screenshot.png";
			// Two frames let the capture be written to persistentDataPath before the file is read.
			run.Do("click ShareCapture", "frames 2");
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(path)[..4]);
			Assert.Equal("image Share Image test " + path, SyrolorSDK.NativeShare.shared[1]);
		}

		[Fact]
		public void J31_AccountCallsAnswerThroughTheExampleCaller()
		{
			StartAccounts();
			// The reply is the text after the OnLogin prefix, parsed as JSON. An empty error and a
			// 32-character tid mark a successful login.
			JSONObject login = JSONObject.Parse(run.Do("account guest")["OnLogin ".Length..]);
			Assert.Equal("", login.GetString("error"));
			Assert.Equal(32, login.GetString("tid").Length);
			Assert.Equal("OnLogin {\"error\":\"login error\",\"tid\":\"\",\"validToken\":\"\"}", run.Do("account bind facebook"));
			// The failed bind is over: another device's login gets its own tid, not this one's.
			Assert.NotEqual(login.GetString("tid"), JSONObject.Parse(run.Do("account guest other-device")["OnLogin ".Length..]).GetString("tid"));
			// check with no argument tests the tid of the first login, which is still valid; check
			// wrong tests another tid and fails.
			Assert.Equal("OnCheckTID True", run.Do("account check"));
			Assert.Matches("^[0-9]+$", JSONObject.Parse(run.Do("account short")["OnShortTID ".Length..]).GetString("intId"));
			Assert.Equal("OnCheckTID False", run.Do("account check wrong"));
		}

		[Fact]
		public void J32_WeChatInitsOnTheNextFrameAndPassesTheLoginOn()
		{
			WeChatManager wechat = WeChatManager.GetInstance();
			string init = null, login = null;
			WeChatManager.OnInitCallback onInit = s => init = s;
			WeChatManager.OnLoginCallback onLogin = s => login = s;
			wechat.OnInit += onInit;
			wechat.OnLogin += onLogin;
			wechat.Init(true);
			Assert.Null(init);
			// Init answers only on a later frame: init is still null right after the call, and
			// Wait runs frames until it is set.
			Assert.Equal("weixin init", Wait(() => init));

			wechat.Login();
			Assert.Contains("WeChatManager Login", Debug.log);
			// The login result enters through the WeChatCallback object in the scene. The handler
			// runs inside this call, so no wait is needed.
			UnityEngine.Object.FindObjectOfType<WeChatCallback>().LoginCallback("code-1");
			Assert.Equal("code-1", login);
			wechat.OnInit -= onInit;
			wechat.OnLogin -= onLogin;
		}

		[Fact]
		public void J33_F10CapturesAndF11SavesThePngsAndTheFrameRateIsSet()
		{
			Assert.Equal(30, Application.targetFrameRate);
			string file = "x:\\TestMovie\\xxx0.png";
			File.Delete(file);
			// Two F10 presses capture twice, and F11 saves the batch to xxx0.png and logs Saved.
			run.Do("key F10", "key F10", "key F11");
			Assert.Contains("Saved", Debug.log);
			// The two captures of the blank screen, one after the other, each a PNG.
			byte[] bytes = File.ReadAllBytes(file);
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, bytes[..4]);
			// Both captures are of the same screen, so the file is two equal halves. A file of 2n
			// bytes splits into two identical n-byte parts.
			Assert.Equal(bytes[..(bytes.Length / 2)], bytes[(bytes.Length / 2)..]);
			File.Delete(file);
			// The next batch holds only its own capture.
			run.Do("key F10", "key F11");
			// The file index rises to 1, and the save emptied the batch, so this file equals one
			// earlier capture.
			Assert.Equal(bytes[..(bytes.Length / 2)], File.ReadAllBytes("x:\\TestMovie\\xxx1.png"));
			File.Delete("x:\\TestMovie\\xxx1.png");
		}

		[Fact]
		public void XxteaRoundTripsAndAWrongKeyDoesNotGiveTheText()
		{
			string text = "{\"msgType\":6003,\"platform\":\"guest\",\"name\":\"玩家\"}";
			byte[] data = XXTEA.Encrypt(text, "k1");
			// The same key gives the text back, non-ASCII characters included; a different key
			// does not.
			Assert.Equal(text, XXTEA.Decrypt(data, "k1"));
			Assert.NotEqual(text, XXTEA.Decrypt(data, "k2"));
			Assert.Equal("", XXTEA.Decrypt(new byte[0], "k1"));
		}

		[Fact]
		public void AccountCallbacksReportTheServiceErrors()
		{
			GameServer.AccountService service = StartAccounts();
			SyrolorAccountManager accounts = SyrolorAccountManager.GetInstance();
			string login = null, bind = null, shortId = null;
			accounts.OnInit += s => { };
			accounts.OnLogin += s => login = s;
			accounts.OnBind += s => bind = s;
			accounts.OnShortTID += s => shortId = s;

			// 106 and 107: no such email, wrong password.
			service.emails["a@b.c"] = "pw";
			accounts.Init(SyrolorAccountManager.PLATFORM.EMAIL);
			accounts.Login(SyrolorAccountManager.PLATFORM.EMAIL, "x@b.c", "pw", "1");
			Assert.Equal("email帐号错误", JSONObject.Parse(Wait(() => login)).GetString("error"));
			// login is reset so that Wait sees the next reply and not the previous one.
			login = null;
			accounts.Login(SyrolorAccountManager.PLATFORM.EMAIL, "a@b.c", "bad", "1");
			Assert.Equal("email密码错误", JSONObject.Parse(Wait(() => login)).GetString("error"));

			// 104: binding a guest id that already has its own tid.
			accounts.Init(SyrolorAccountManager.PLATFORM.GUEST);
			login = null;
			accounts.Login(SyrolorAccountManager.PLATFORM.GUEST, "device-b");
			Wait(() => login);
			login = null;
			accounts.Login(SyrolorAccountManager.PLATFORM.GUEST, "device-a");
			Wait(() => login);
			// device-b logged in first and so already has its own tid. Binding it to device-a's
			// account is answered with error code 104.
			accounts.Bind(SyrolorAccountManager.PLATFORM.GUEST, "device-b");
			JSONObject answer = JSONObject.Parse(Wait(() => bind));
			Assert.Equal(104, answer.GetNumber("errorcode"));

			// 105: no such tid.
			accounts.GetShortTID("none");
			Assert.Equal("id不存在", JSONObject.Parse(Wait(() => shortId)).GetString("error"));
		}
	}
}
