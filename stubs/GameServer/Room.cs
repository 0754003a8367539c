// Stand-in for the game server's lobby: one room. Search puts the player in it (ListPlayers to the
// player, Join to the others), Leave takes the player out (Leave to all of the room). Once minPlayers are
// in, a countdown runs (CountdownGameStart each second); at 0 the room's players go into the match (Start:
// the battle scene, the mode, each player's spawn point, hp and shield). A player's lost connection
// leaves the room, or the match.
// The room's and the match's clocks run on one timer that ticks every tickMs (1 s) while the server runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TALTATOR;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The room's places.</summary>
		public const int RoomMax = 10;
		/// <summary>Seconds the countdown runs; the length of a tick of the server's clock, in ms.</summary>
		public int countdownSeconds = 5;
		public int tickMs = 1000;
		/// <summary>The battle scene the match plays in (the host's scene of that name).</summary>
		public string battleScene = "Survival";

		/// <summary>The room's players in the order they came; the countdown's seconds left (-1: none).</summary>
		public readonly List<Client> room = new List<Client>();
		public int countdown = -1;
		/// <summary>The match being played, or null.</summary>
		public Match match;
		System.Threading.Timer m_clock;

		partial void RegisterMore()
		{
			On(Command.Type.Search, Search);
			On(Command.Type.Leave, (c, f) => Leave(c));
			RegisterMatch();
		}

		partial void OnClosed(Client client)
		{
			if (room.Contains(client)) Leave(client);
			if (match != null) match.Leave(client, false);
		}

		/// <summary>The clock starts with the first search and ends with the server.</summary>
		void StartClock()
		{
			if (m_clock == null) m_clock = new System.Threading.Timer(_ => Tick(), null, tickMs, Timeout.Infinite);
		}

		void Tick()
		{
			lock (sync)
			{
				if (m_http == null)
				{
					m_clock.Dispose();
					m_clock = null;
					return;
				}
				if (match != null)
				{
					match.Tick();
					if (match.Empty) match = null;
				}
				// A new match waits for the one being played.
				if (countdown > 0 && match == null)
				{
					countdown--;
					if (countdown > 0) SendAll(room, Command.Type.CountdownGameStart, new proCountdownGameStart { Time = countdown });
					else StartMatch();
				}
				m_clock.Change(tickMs, Timeout.Infinite);
			}
		}

		public void SendAll<T>(IEnumerable<Client> to, Command.Type cmd, T message)
		{
			foreach (Client client in to.ToArray()) client.Send(cmd, message);
		}

		void Search(Client client, Frame frame)
		{
			StartClock();
			if (match != null && match.Has(client)) return;
			if (!room.Contains(client))
			{
				if (room.Count >= RoomMax)
				{
					client.SendError(Command.Type.Search, ErrorServer);
					return;
				}
				room.Add(client);
				SendAll(room.Where(c => c != client), Command.Type.JoinRoom, new proJoin { Uid = client.uuid, userName = client.user.name, curAvatar = client.user.curAvatar });
			}
			client.Send(Command.Type.Search, new proSearch());
			var list = new proListPlayers { Max = RoomMax, atLeastPlayerCount = minPlayers };
			foreach (Client c in room) list.allPlayers.Add(new proPlayerInfo { Uid = c.uuid, userName = c.user.name, curAvatar = c.user.curAvatar });
			client.Send(Command.Type.ListPlayers, list);
			if (room.Count >= minPlayers && countdown < 0)
			{
				countdown = countdownSeconds;
				SendAll(room, Command.Type.CountdownGameStart, new proCountdownGameStart { Time = countdown });
			}
		}

		/// <summary>Out of the room: all of it (the player too) hears of it; too few left stops the countdown.</summary>
		void Leave(Client client)
		{
			var message = new proLeave { Uid = client.uuid };
			if (room.Contains(client))
			{
				SendAll(room, Command.Type.Leave, message);
				room.Remove(client);
				if (room.Count < minPlayers) countdown = -1;
			}
			else
			{
				client.Send(Command.Type.Leave, message);
			}
		}

		/// <summary>The room's players start the match on spawn points around the zone's centre.</summary>
		void StartMatch()
		{
			countdown = -1;
			match = new Match(this, room);
			var start = new proStart { Scene = battleScene, Mode = Defined.GameMode.Survival, safeRange = match.safeRange };
			foreach (Match.Player p in match.players)
			{
				start.playerInfos.Add(new proPlayerInfo { Uid = p.uid, userName = p.client.user.name, curAvatar = p.client.user.curAvatar, X = p.x, Z = p.z, hpMax = p.hpMax, Hp = p.hp, defMax = p.defMax, Def = p.def });
			}
			SendAll(room, Command.Type.Start, start);
			room.Clear();
		}
	}
}
