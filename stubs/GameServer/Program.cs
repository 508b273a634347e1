// Command line of the game-server stand-in: PORT [ID:SPINS:FEE ...]; serves on 127.0.0.1:PORT until the process is killed.
using System;
using System.Threading;

static class GameServerProgram
{
	static void Main(string[] args)
	{
		GameServer server = new GameServer(int.Parse(args[0]), args[1..]);
		server.Start();
		Console.WriteLine("[server] game server stand-in on http://127.0.0.1:" + args[0] + "/ (" + (args.Length - 1) + " tournaments); stop it with Ctrl+C");
		Thread.Sleep(Timeout.Infinite);
	}
}
