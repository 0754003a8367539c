// Stand-in for the game's servers: the websocket game server (Login server of Server.json) and the HTTP
// notice service (LoginMaintain), on one loopback port. Plain in-memory state, every answer computed
// from the request and that state. Start(port)/Stop() run it in-process (tests); Program.cs runs it alone.
// Transport: .NET's HttpListener (HTTP and websocket on one port). WebSocketSharp's server side was tried
// and dropped: it loses a client's first frame when it follows the handshake at once (5-10% of connects).
//
// HTTP: GET /notice answers the maintenance notices as JSON:
//   {"notices":[{"type":3,"language":"EN","title":"...","content":"..."}, ...]}
// one entry per language ("CN", "EN") when started with --notice TEXT (type 3: the login maintenance
// notice), an empty list otherwise.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using TALTATOR;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Error codes of a reply's third field (the client shows "error_N").</summary>
		public const short ErrorServer = 100, ErrorNoGold = 101, ErrorNoChicken = 102, ErrorKickedOff = 103;

		/// <summary>Players a match waits for.</summary>
		public int minPlayers = 1;
		/// <summary>The maintenance notice served at /notice, or null for none.</summary>
		public string notice;
		public int Port { get; private set; }

		/// <summary>Every handler and every change of state runs under this lock.</summary>
		public readonly object sync = new object();
		public readonly Dictionary<string, User> users = new Dictionary<string, User>();
		public readonly List<Client> clients = new List<Client>();
		readonly Dictionary<Command.Type, Action<Client, Frame>> m_handlers = new Dictionary<Command.Type, Action<Client, Frame>>();
		HttpListener m_http;

		public Server()
		{
			RegisterAccount();
			RegisterMore();
		}

		/// <summary>Where the other parts of the server (the lobby, the match) add their handlers.</summary>
		partial void RegisterMore();
		/// <summary>Called when a client's connection ends.</summary>
		partial void OnClosed(Client client);
		/// <summary>Where the other HTTP services (the IAP service) answer their requests; else /notice.</summary>
		partial void OnHttp(HttpListenerContext context, ref bool handled);

		public void On(Command.Type cmd, Action<Client, Frame> handler) { m_handlers[cmd] = handler; }

		public void Start(int port)
		{
			Port = port;
			m_http = new HttpListener();
			m_http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_http.Start();
			HttpListener listener = m_http;
			Task.Run(() => Accept(listener));
		}

		/// <summary>Stops listening and drops every connection (the clients see the connection lost).</summary>
		public void Stop()
		{
			if (m_http == null) return;
			m_http.Close();
			m_http = null;
			Client[] all;
			lock (sync)
			{
				all = clients.ToArray();
				clients.Clear();
			}
			foreach (Client client in all) client.Close();
		}

		async Task Accept(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				if (context.Request.IsWebSocketRequest)
				{
					_ = Task.Run(() => Serve(context));
				}
				else
				{
					bool handled = false;
					OnHttp(context, ref handled);
					if (!handled) OnGet(context);
				}
			}
		}

		/// <summary>One websocket client: its binary messages are frames, each answered in turn.</summary>
		async Task Serve(HttpListenerContext context)
		{
			Client client;
			try
			{
				client = new Client((await context.AcceptWebSocketAsync(null)).WebSocket);
			}
			catch (Exception)
			{
				return;
			}
			lock (sync) clients.Add(client);
			var buffer = new byte[8192];
			var message = new System.IO.MemoryStream();
			try
			{
				while (client.socket.State == WebSocketState.Open)
				{
					WebSocketReceiveResult result = await client.socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
					if (result.MessageType == WebSocketMessageType.Close)
					{
						client.CloseOutput();
						break;
					}
					message.Write(buffer, 0, result.Count);
					if (!result.EndOfMessage) continue;
					Frame frame;
					if (result.MessageType == WebSocketMessageType.Binary && Frame.TryParse(message.ToArray(), out frame)) Handle(client, frame);
					// The store's text message {"cmd": "verifyIAP", "msg": {"orderId": ...}} is the VerifyIAP request.
					if (result.MessageType == WebSocketMessageType.Text)
					{
						LitJson.JsonData text = LitJson.JsonMapper.ToObject(Encoding.UTF8.GetString(message.ToArray()));
						if ((string)text["cmd"] == "verifyIAP")
							Handle(client, new Frame { command = (short)Command.Type.VerifyIAP, uuid = client.uuid, body = Frame.Serialize(new proVerifyIAP { orderId = (string)text["msg"]["orderId"] }) });
					}
					message.SetLength(0);
				}
			}
			catch (Exception)
			{
			}
			lock (sync)
			{
				clients.Remove(client);
				OnClosed(client);
			}
			client.Close();
		}

		/// <summary>GET /notice: the maintenance notices; anything else is not found.</summary>
		void OnGet(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			if (context.Request.HttpMethod != "GET" || context.Request.Url.AbsolutePath.TrimEnd('/') != "/notice")
			{
				response.StatusCode = 404;
				response.Close();
				return;
			}
			var list = new List<Dictionary<string, object>>();
			if (!string.IsNullOrEmpty(notice))
			{
				foreach (string language in new[] { "CN", "EN" })
				{
					list.Add(new Dictionary<string, object> { { "type", 3 }, { "language", language }, { "title", "Maintenance" }, { "content", notice } });
				}
			}
			byte[] json = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new Dictionary<string, object> { { "notices", list } }));
			response.ContentType = "application/json; charset=utf-8";
			response.Close(json, false);
		}

		/// <summary>
		/// One frame from a client: its handler answers; error 100 when there is none, when it fails, or
		/// when the connection has not logged in (or was kicked off).
		/// </summary>
		public void Handle(Client client, Frame frame)
		{
			lock (sync)
			{
				client.uuid = frame.uuid;
				Command.Type cmd = (Command.Type)frame.command;
				Action<Client, Frame> handler;
				if (!m_handlers.TryGetValue(cmd, out handler) || (cmd != Command.Type.Login && client.user == null))
				{
					client.SendError(cmd, ErrorServer);
					return;
				}
				try
				{
					handler(client, frame);
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine("GameServer: " + cmd + " failed: " + ex.Message);
					client.SendError(cmd, ErrorServer);
				}
			}
		}
	}

	/// <summary>A connected client: its socket, the uuid its frames carry and its account once logged in.</summary>
	public class Client
	{
		public readonly WebSocket socket;
		public string uuid = "";
		public User user;

		public Client(WebSocket socket) { this.socket = socket; }

		public void Send<T>(Command.Type cmd, T message)
		{
			SendFrame(Frame.Build((short)cmd, 0, uuid, Frame.Serialize(message)));
		}

		public void SendError(Command.Type cmd, short error)
		{
			SendFrame(Frame.Build((short)cmd, error, uuid, new byte[0]));
		}

		void SendFrame(byte[] data)
		{
			lock (socket)
			{
				try
				{
					if (socket.State == WebSocketState.Open) socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, CancellationToken.None).Wait();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>Answers the client's close.</summary>
		public void CloseOutput()
		{
			lock (socket)
			{
				try
				{
					socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).Wait();
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>Drops the connection.</summary>
		public void Close() { socket.Abort(); }
	}
}
