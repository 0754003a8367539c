// Stand-in for the game's servers, run alone: dotnet run --project stubs/GameServer -- --port N [--min-players N] [--notice TEXT]
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var server = new Server();
			int port = 8890;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[++i]); break;
					case "--min-players": server.minPlayers = int.Parse(args[++i]); break;
					case "--notice": server.notice = args[++i]; break;
					default: Console.Error.WriteLine("unknown option " + args[i]); return 1;
				}
			}
			server.Start(port);
			Console.WriteLine("GameServer on 127.0.0.1:" + port);
			var stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
