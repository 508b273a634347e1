// The Player's command line: dotnet run --project examples/Player -- [SCENE] [--offline] [--tournament ID], commands on stdin.
using System;
using System.Globalization;

static class Program
{
	static void Main(string[] args)
	{
		string scene = "Setup";
		bool offline = false;
		int tournamentId = 0;
		// Any argument that is not a flag names the scene, and the last one wins. --tournament
		// consumes the next argument as an int.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--offline")
				offline = true;
			else if (args[i] == "--tournament")
				tournamentId = int.Parse(args[++i]);
			else
				scene = args[i];
		}
		Player p = new Player(offline, tournamentId) { Live = true };
		p.Load(scene);
		string line;
		while (!p.Quit && (line = Console.ReadLine()) != null)
		{
			// For example, "click 10 20" gives the command "click" and the rest "10 20".
			string[] w = line.Trim().Split(' ', 2);
			string rest = w.Length > 1 ? w[1] : "";
			switch (w[0])
			{
				case "click":
					string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					p.Click(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
					break;
				// Typing the two characters \b sends a backspace.
				case "type": p.Type(rest.Replace("\\b", "\b")); break;
				case "wait": p.Wait(int.Parse(rest)); break;
				case "pause": p.Pause(); break;
				case "load": p.Load(rest); break;
				// Ends at once without printing [quit].
				case "quit": return;
				case "": break;
				default: Console.WriteLine("commands: click X Y | type TEXT | wait MS | pause | load SCENE | quit"); break;
			}
		}
	}
}
