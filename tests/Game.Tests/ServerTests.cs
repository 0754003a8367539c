using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using GameServer;
using TALTATOR;
using WebSocketSharp;
using Xunit;

namespace Game.Tests
{
	/// <summary>What the server jobs' tests share: a free loopback port, and another player as a bare socket.</summary>
	public static class ServerTests
	{
		public static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int free = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return free;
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
	}
}
