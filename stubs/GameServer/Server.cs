// Stand-in for the game's servers: the websocket game server (Login server of Server.json) and the HTTP
// notice service (LoginMaintain), on one loopback port. Plain in-memory state, every answer computed
// from the request and that state. Start(port)/Stop() run it in-process (tests); Program.cs runs it alone.
//
// HTTP: GET /notice answers the maintenance notices as JSON:
//   {"notices":[{"type":3,"language":"EN","title":"...","content":"..."}, ...]}
// one entry per language ("CN", "EN") when started with --notice TEXT (type 3: the login maintenance
// notice), an empty list otherwise.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Json;
using TALTATOR;
using WebSocketSharp;
using WebSocketSharp.Server;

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
		HttpServer m_http;

		public Server()
		{
			RegisterAccount();
			RegisterMore();
		}

		/// <summary>Where the other parts of the server (the lobby, the match) add their handlers.</summary>
		partial void RegisterMore();
		/// <summary>Called when a client's connection ends.</summary>
		partial void OnClosed(Client client);

		public void On(Command.Type cmd, Action<Client, Frame> handler) { m_handlers[cmd] = handler; }

		public void Start(int port)
		{
			Port = port;
			m_http = new HttpServer(IPAddress.Loopback, port);
			m_http.Log.Output = (data, path) => { };
			m_http.AddWebSocketService<Session>("/", () => new Session(this));
			m_http.OnGet += OnGet;
			m_http.Start();
		}

		public void Stop()
		{
			if (m_http != null) m_http.Stop();
			m_http = null;
			lock (sync) clients.Clear();
		}

		void OnGet(object sender, HttpRequestEventArgs e)
		{
			string path = e.Request.Url.AbsolutePath.TrimEnd('/');
			if (path != "/notice")
			{
				e.Response.StatusCode = 404;
				e.Response.Close();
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
			e.Response.ContentType = "application/json";
			e.Response.ContentEncoding = Encoding.UTF8;
			e.Response.WriteContent(json);
		}

		/// <summary>One frame from a client: its handler answers, or error 100 when there is none or it fails.</summary>
		public void Handle(Client client, Frame frame)
		{
			lock (sync)
			{
				client.uuid = frame.uuid;
				Command.Type cmd = (Command.Type)frame.command;
				if (cmd != Command.Type.Login && client.user == null) users.TryGetValue(frame.uuid, out client.user);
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

		internal void Opened(Client client)
		{
			lock (sync) clients.Add(client);
		}

		internal void Closed(Client client)
		{
			lock (sync)
			{
				clients.Remove(client);
				OnClosed(client);
			}
		}
	}

	/// <summary>A connected client: its socket, the uuid its frames carry and its account once logged in.</summary>
	public class Client
	{
		readonly Session m_session;
		public string uuid = "";
		public User user;

		public Client(Session session) { m_session = session; }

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
			if (m_session.State == WebSocketState.Open) m_session.SendBytes(data);
		}

		public void Close() { m_session.CloseSocket(); }
	}

	/// <summary>The websocket side of one client.</summary>
	public class Session : WebSocketBehavior
	{
		readonly Server m_server;
		readonly Client m_client;

		public Session(Server server)
		{
			m_server = server;
			m_client = new Client(this);
		}

		internal void SendBytes(byte[] data) { Send(data); }
		internal void CloseSocket() { Sessions.CloseSession(ID); }

		protected override void OnOpen() { m_server.Opened(m_client); }

		protected override void OnMessage(MessageEventArgs e)
		{
			Frame frame;
			if (e.IsBinary && Frame.TryParse(e.RawData, out frame)) m_server.Handle(m_client, frame);
		}

		protected override void OnClose(CloseEventArgs e) { m_server.Closed(m_client); }
	}
}
