using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// The game's state is static, as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The highscore server's stand-in runs on a free loopback port for the whole test run; the game's
/// requests reach it as their proxy, so none leaves this machine.
/// </summary>
static class Server
{
	public static int port;
	static WebApplication app;

	[ModuleInitializer]
	internal static void Init()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		Start();
	}

	public static void Start()
	{
		app = HighscoreServer.Start(port);
	}

	public static void Stop()
	{
		app.StopAsync().Wait();
	}
}

/// <summary>
/// Each test starts the program afresh, with its own saved PlayerPrefs file.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected Level level;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		UnityEngine.Random.seed = 3;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		FacebookInit.FBNAME = null;
		FacebookInit.FBAVATARURL = null;
		GameState.MUTEMUSIC = false;
		GameState.MUTESFX = false;
		GameState.SetPlayer(null);
		PlayServiceManager.GAMECENTERNAME = null;
	}

	/// <summary>
	/// No script may have thrown during the test.
	/// </summary>
	public void Dispose()
	{
		File.Delete(prefs);
		Assert.Empty(Engine.errors);
	}

	protected Scene scene { get { return level.scene; } }
	protected Player player { get { return GameState.GetPlayer(); } }

	/// <summary>
	/// Loads the Game level as the start does and presses start.
	/// </summary>
	protected Player Run(RuntimePlatform platform = RuntimePlatform.Android, string playerName = null, string facebook = null)
	{
		level = Level.Load("Game", platform, playerName, facebook);
		level.Wait(0.5f);
		level.PressStart();
		level.Step();
		return player;
	}

	/// <summary>
	/// Lights every beam and clears blockers, turrets and pickups, so that only what a test does
	/// changes health and fuel.
	/// </summary>
	protected void SafeTunnel()
	{
		foreach (Collectable pickup in All<Collectable>())
			UnityEngine.Object.Destroy(pickup.gameObject);
		foreach (BeamState beam in All<BeamState>())
			beam._beamOn = true;
		foreach (Collider c in All<Collider>().Where(c => c.tag == "Blocker"))
			UnityEngine.Object.Destroy(c.gameObject);
		foreach (Turret turret in All<Turret>())
			UnityEngine.Object.Destroy(turret.gameObject);
		level.Step();
	}

	protected static T[] All<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	protected static GameObject Spawn(string path, Vector3 position, Quaternion rotation)
	{
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path), position, rotation);
	}

	/// <summary>
	/// What the highscore server holds, as JSON.
	/// </summary>
	protected static string AllScores()
	{
		using (var client = new System.Net.Http.HttpClient())
			return client.GetStringAsync("http://db.scoreboard.example/p4/br/highscore.php?limit=1000").Result;
	}

	/// <summary>
	/// What the action prints.
	/// </summary>
	protected static string Printed(Action action)
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>
	/// Steps frames, letting web requests finish, until nothing waits on one.
	/// </summary>
	protected void FinishRequests()
	{
		for (int i = 0; i < 500 && Engine.Waiting; i++)
		{
			System.Threading.Thread.Sleep(5);
			level.Step();
		}
	}
}
