// The start: dotnet run --project example -- [LEVEL] [--platform NAME] [--player NAME] [--facebook NAME]
// [--facebook-login NAME]
// Loads the level, runs its frames and, in the Game level, presses start and reads one command a
// line from standard input (see Level.Command), printing a status line after each; at the end of
// input the run plays on to game over.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string levelName = "Game", player = null, facebook = null, facebookLogin = null;
		RuntimePlatform platform = RuntimePlatform.Android;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "--platform": platform = Enum.Parse<RuntimePlatform>(args[++i]); break;
			case "--player": player = args[++i]; break;
			case "--facebook": facebook = args[++i]; break;
			case "--facebook-login": facebookLogin = args[++i]; break;
			default: levelName = args[i]; break;
			}
		}

		// The game's highscore requests go through a proxy on this machine: the highscore server's
		// stand-in, when it runs there.
		string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
		if (proxy == null || !new Uri(proxy).IsLoopback)
			proxy = "http://127.0.0.1:5080";
		Environment.SetEnvironmentVariable("HTTP_PROXY", proxy);
		Environment.SetEnvironmentVariable("http_proxy", proxy);

		Level level = Level.Load(levelName, platform, player, facebook, facebookLogin);
		level.Wait(1);

		if (levelName != "Game")
		{
			Console.WriteLine("Achievement progress: you came back " + PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_YOUCAMEBACK)
				+ ", instructions " + PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_INSTRUCTIONS));
			Console.WriteLine("Sections built: " + level.scene._setups.Count);
		}
		else
		{
			level.PressStart();
			level.Step();
			Console.WriteLine(level.Status());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try
				{
					level.Command(line);
				}
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
				{
					Console.WriteLine("Unknown command: " + line);
					continue;
				}
				Console.WriteLine(level.Status());
			}
			if (!level.PlayToGameOver())
				Console.WriteLine("No game over yet.");
			Console.WriteLine(level.Status());
			Console.WriteLine("Facebook label: " + level.facebookLabel._text + ", name: " + FacebookInit.FBNAME);
		}
		foreach (string record in Level.ServiceRecords())
			Console.WriteLine(record);
		return 0;
	}
}
