// Stand-in for the game's servers: the stand-alone program. Starts the HTTP API and the TCP room
// server on 127.0.0.1 and runs until stopped (Ctrl+C or SIGTERM).
//   GameServer [--http-port 18080] [--tcp-port 18081] [--state state.json]
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int httpPort = 18080, tcpPort = 18081;
			string stateFile = Server.DefaultStateFile;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--http-port": httpPort = int.Parse(args[i + 1]); break;
					case "--tcp-port": tcpPort = int.Parse(args[i + 1]); break;
					case "--state": stateFile = args[i + 1]; break;
					default: Console.Error.WriteLine("usage: GameServer [--http-port N] [--tcp-port N] [--state file]"); return 2;
				}
			}
			if (args.Length % 2 != 0) { Console.Error.WriteLine("usage: GameServer [--http-port N] [--tcp-port N] [--state file]"); return 2; }

			var server = Server.Start(httpPort, tcpPort, stateFile);
			Console.WriteLine("game server stand-in: http {0} tcp 127.0.0.1:{1} state {2}", server.HttpUrl, server.TcpPort, stateFile);
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
			stop.Wait();
			server.Stop();
			return 0;
		}
	}
}
