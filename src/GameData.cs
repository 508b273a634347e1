// Where the game's server is (env SLOTS_SERVER, default this machine) and which scene holds The Heist.
using System;

public class GameData {
	public static string server = Environment.GetEnvironmentVariable("SLOTS_SERVER") ?? "http://127.0.0.1:8080";
	public static string gameSceneName = "TheHeist";
}
