using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using TALTATOR;
using UnityEngine;
using WebSocketSharp;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game server stand-in in-process on a free loopback port, and the frames the game sends it.</summary>
	public class ServerTests : IDisposable
	{
		readonly Server server = new Server();
		readonly int port;

		public ServerTests()
		{
			port = FreePort();
			server.Start(port);
			DataCenter.Reset();
		}

		public static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int free = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return free;
		}

		public void Dispose() { server.Stop(); }

		/// <summary>Frames built as the game builds them (wsProtoclBase.GetByteArray).</summary>
		class Framer : wsProtoclBase
		{
			public byte[] Frame<T>(T message, Command.Type cmd) { return GetByteArray(message, (int)cmd); }
			public T Read<T>(byte[] body) { return GetObject<T>(body); }
			public override byte[] GetRequest(params object[] args) { return null; }
			public override bool SetRespone(byte[] data) { return true; }
		}

		/// <summary>A bare socket client of the given uuid: sends frames, waits for a reply frame.</summary>
		public class Raw : IDisposable
		{
			readonly WebSocket ws;
			readonly string uuid;
			readonly BlockingCollection<Frame> replies = new BlockingCollection<Frame>();

			public Raw(int port, string uuid)
			{
				this.uuid = uuid;
				ws = new WebSocket("ws://127.0.0.1:" + port + "/");
				ws.OnMessage += (s, e) => { Frame f; if (Frame.TryParse(e.RawData, out f)) replies.Add(f); };
				ws.Connect();
			}

			public Frame Ask<T>(Command.Type cmd, T message)
			{
				ws.Send(Frame.Build((short)cmd, 0, uuid, Frame.Serialize(message)));
				Frame reply;
				Assert.True(replies.TryTake(out reply, 5000), "no reply to " + cmd);
				return reply;
			}

			public R Ask<T, R>(Command.Type cmd, T message)
			{
				Frame reply = Ask(cmd, message);
				Assert.Equal(0, reply.third);
				return Frame.Deserialize<R>(reply.body);
			}

			public void Dispose() { ws.Close(); }
		}

		[Fact]
		public void FrameLayoutRoundTrip()
		{
			DataCenter.Save().uid = "ü-uuid";
			DataCenter.State().serverFrameNum = 7;
			byte[] data = new Framer().Frame(new proSetUserName { userName = "Ann" }, Command.Type.SetUserName);
			Frame f;
			Assert.True(Frame.TryParse(data, out f));
			Assert.Equal((short)Command.Type.SetUserName, f.command);
			Assert.Equal(7, f.third);
			Assert.Equal("ü-uuid", f.uuid);
			Assert.Equal("Ann", new Framer().Read<proSetUserName>(f.body).userName);
			Assert.Equal(f.body.Length, BitConverter.ToInt32(data, 0));
		}

		[Fact]
		public void ServerFrameParse()
		{
			byte[] reply = Frame.Build((short)Command.Type.BuyAvatar, Server.ErrorNoGold, "dev-ü", Frame.Serialize(new proBuyAvatar { curAvatar = 4 }));
			Command.Type cmd;
			int error;
			byte[] body;
			Assert.True(WebSocketInstance.ParseFrame(reply, out cmd, out error, out body));
			Assert.Equal(Command.Type.BuyAvatar, cmd);
			Assert.Equal(101, error);
			Assert.Equal(4, new Framer().Read<proBuyAvatar>(body).curAvatar);
			Assert.False(WebSocketInstance.ParseFrame(new byte[] { 9, 0, 0, 0, 1, 0, 0, 0 }, out cmd, out error, out body));
		}

		[Fact]
		public void WalletAndCatalogueHandlersUpdateTheSave()
		{
			Engine.Reset();
			Host.LoginScenes.PublicPanels();
			var reply = new proGetIAPInfos { ADAwardCdTime = 30 };
			reply.Infos.Add(new proIAPInfo { Id = "gold_1000", Gold = 1000, Price = 0.99f });
			byte[] body = Frame.Serialize(reply);
			// Catalogue replies append: a second one lists the product twice.
			Assert.True(new wsProtoclGetIAPInfos().SetRespone(body));
			Assert.True(new wsProtoclGetIAPInfos().SetRespone(body));
			Assert.Equal(new[] { "gold_1000", "gold_1000" }, DataCenter.State().productIdList);
			Assert.Equal("0.99", DataCenter.State().productPriceList[0]);
			Assert.Equal(30, DataCenter.Save().AdTime);
			Assert.True(new wsProtoclGetPlayerInfos().SetRespone(Frame.Serialize(new proGetPlayerInfos { Gold = 7, Chicken = 3, maxDailyGetGold = 2000 })));
			Assert.Equal(7, DataCenter.Save().Money);
			Assert.Equal(3, DataCenter.Save().Crystal);
			Assert.Equal(2000, DataCenter.Save().maxDailyGetGold);
		}

		[Fact]
		public void NoticeOnlyWhenStartedWithOne()
		{
			UIhttpTools.serverUrl.Clear();
			UIhttpTools.serverUrl.Add("LoginMaintain", "http://127.0.0.1:" + port + "/notice");
			Notice notice;
			Ask(UIhttpTools.ServerNotice("LoginMaintain"));
			Assert.False(UIhttpTools.GetServerNotice(3, "EN", out notice));
			server.notice = "Back at noon";
			Ask(UIhttpTools.ServerNotice("LoginMaintain"));
			Assert.True(UIhttpTools.GetServerNotice(3, "EN", out notice));
			Assert.Equal("Back at noon", notice.content);
		}

		/// <summary>Runs a request's coroutine to its end (bounded), waiting on what it yields as the engine does.</summary>
		static void Ask(System.Collections.IEnumerator request)
		{
			for (int i = 0; i < 500 && request.MoveNext(); i++)
				while (request.Current is CustomYieldInstruction wait && wait.keepWaiting) Thread.Sleep(5);
		}

		[Fact]
		public void AccountRulesAndErrorCodes()
		{
			using (var raw = new Raw(port, "dev-1"))
			{
				// Before Login the server knows no account: error 100.
				Assert.Equal(Server.ErrorServer, raw.Ask(Command.Type.GetPlayerInfos, new proGetPlayerInfos()).third);
				proLogin login = raw.Ask<proLogin, proLogin>(Command.Type.Login, new proLogin { deviceId = "dev-1" });
				Assert.Equal("", login.userName);
				Assert.Equal(Server.StartGold, login.Gold);
				Assert.Equal(11, login.isHaves.Count);
				Assert.True(login.isHaves[0]);
				Assert.Equal(3, login.iapInfos.Count);
				// redHat costs 500 gold, screwBrain 800: the second buy is short of gold; skull needs chicken.
				Assert.Equal(500, raw.Ask<proBuyAvatar, proBuyAvatar>(Command.Type.BuyAvatar, new proBuyAvatar { curAvatar = 1 }).Gold);
				Assert.Equal(Server.ErrorNoGold, raw.Ask(Command.Type.BuyAvatar, new proBuyAvatar { curAvatar = 3 }).third);
				Assert.Equal(Server.ErrorNoChicken, raw.Ask(Command.Type.BuyAvatar, new proBuyAvatar { curAvatar = 7 }).third);
				Assert.Equal(Server.ErrorServer, raw.Ask(Command.Type.SelectAvatar, new proSelectAvatar { curAvatar = 3 }).third);
				// The daily award pays once a day.
				Assert.Equal(Server.DailyAwardChicken, raw.Ask<proDailyAward, proDailyAward>(Command.Type.DailyAward, new proDailyAward()).getChicken);
				proDailyAward again = raw.Ask<proDailyAward, proDailyAward>(Command.Type.DailyAward, new proDailyAward());
				Assert.Equal(0, again.getChicken);
				Assert.Equal(Server.DailyAwardChicken, again.Chicken);
				proGetAvatarInfos infos = raw.Ask<proGetAvatarInfos, proGetAvatarInfos>(Command.Type.GetAvatarInfos, new proGetAvatarInfos());
				Assert.Equal(1, infos.curAvatar);
				Assert.Equal(800, infos.avatarSellInfos[3].costGold);
				Assert.Equal(30, infos.avatarSellInfos[10].costChicken);
			}
		}

		[Fact]
		public void SecondLoginKicksTheFirstOff()
		{
			using (var first = new Raw(port, "dev-2"))
			using (var second = new Raw(port, "dev-2"))
			{
				first.Ask<proLogin, proLogin>(Command.Type.Login, new proLogin());
				second.Ask<proLogin, proLogin>(Command.Type.Login, new proLogin());
				Frame kicked = first.Ask(Command.Type.Heartbeat, new proHeartbeat());
				Assert.Equal(Server.ErrorKickedOff, kicked.third);
			}
		}
	}
}
