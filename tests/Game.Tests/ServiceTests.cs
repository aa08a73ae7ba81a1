/*
 * Tests of the game's link to Game Center, Google Play, Facebook and the highscore server.
 * Platform, player name and network reachability are chosen per test through Level.Load and
 * Application. Facebook's private callbacks are driven through reflection, and the loopback
 * highscore server from GameTest is stopped and restarted to test failure.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
	[Fact]
	public void GameCenterAuthenticatesOnALaterFrameAndTakesReportsById()
	{
		// On iPhone, Game Center has no player after the first frame, and the name arrives only on
		// the second frame.
		level = Level.Load("Game", RuntimePlatform.IPhonePlayer, "Ann");
		level.Step();
		Assert.Null(GameCenterManager.player);
		level.Step();
		Assert.Equal("Ann", PlayServiceManager.GAMECENTERNAME);

		// On iPhone, achievements and scores go to Game Center keyed by these id strings, with an
		// unlocked achievement reported as 100, while Google Play receives nothing.
		PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_HANGTIME);
		PlayServiceManager.LB_UpdateDirectly(PlayServiceManager.AIRTIME, 7);
		PlayServiceManager.UpdateLeaderBoard(PlayServiceManager.TURRETS, 3);
		Assert.Equal(100, GameCenterManager.achievements["YOUR_ACHIEVEMENT_ID_HANGTIME"]);
		Assert.Equal(7, GameCenterManager.scores["YOUR_LEADERBOARD_ID_AIRTIME"]);
		Assert.Equal(3, GameCenterManager.scores["YOUR_LEADERBOARD_ID_TURRETS"]);
		Assert.Empty(GooglePlayManager.instance.achievements);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, NetworkReachability.NotReachable)]
	[InlineData(RuntimePlatform.LinuxPlayer, NetworkReachability.ReachableViaLocalAreaNetwork)]
	public void OfflineOrOnAnotherPlatformNothingReachesAService(RuntimePlatform platform, NetworkReachability network)
	{
		// The two cases are Android offline and Linux online. Neither reaches a service, yet the
		// incremental leaderboard value 7 is still saved locally under the AIRTIME id.
		Application.internetReachability = network;
		level = Level.Load("Game", platform, "Ann");
		level.Wait(0.2f);
		PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_HANGTIME);
		PlayServiceManager.LB_UpdateLeaderBoardIncremental(PlayServiceManager.AIRTIME, 7);
		Assert.Null(PlayServiceManager.GAMECENTERNAME);
		Assert.Empty(GooglePlayManager.instance.achievements);
		Assert.Empty(GooglePlayManager.instance.scores);
		Assert.Empty(GameCenterManager.scores);
		Assert.Equal(7, SaveGameManager.GetLeaderBoardSavedData(PlayServiceManager.AIRTIME._id));
	}

	[Fact]
	public void AFailedPlayerLoadKeepsTheOldName()
	{
		// Level.Load gets no player name here, and the name set beforehand survives 0.2 seconds of
		// frames.
		PlayServiceManager.GAMECENTERNAME = "Old";
		level = Level.Load("Game");
		level.Wait(0.2f);
		Assert.Equal("Old", PlayServiceManager.GAMECENTERNAME);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.IPhonePlayer)]
	public void DestroyingTheManagerRemovesItsListeners(RuntimePlatform platform)
	{
		level = Level.Load("Game", platform, "Ann");
		level.Wait(0.2f);
		// Destroying the manager's object takes effect on the next step. After that, all three
		// dispatchers must report zero listeners for its events on both platforms.
		PlayServiceManager manager = UnityEngine.Object.FindObjectsOfType<PlayServiceManager>()[0];
		UnityEngine.Object.Destroy(manager.gameObject);
		level.Step();
		Assert.Equal(0, GooglePlayConnection.instance.ListenerCount("player_connected"));
		Assert.Equal(0, GooglePlayManager.instance.ListenerCount("player_loaded"));
		Assert.Equal(0, GameCenterManager.dispatcher.ListenerCount("game_center_player_authenticated"));
	}

	/// <summary>
	/// Calls a private static FacebookInit method by name with the result as its only argument. A
	/// misspelt name makes GetMethod return null, and Invoke then throws.
	/// </summary>
	static void Callback(string name, FBResult result)
	{
		typeof(FacebookInit).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { result });
	}

	[Fact]
	public void FacebookKeepsTheLastPictureUrlAndTheOldNameOnAnError()
	{
		Callback("MyPictureCallback", new FBResult("{\"a\":{\"url\":\"http://x/1\"},\"b\":{\"url\":\"http://x/2\"}}", null));
		Assert.Equal("http://x/2", FacebookInit.FBAVATARURL);

		FacebookInit.FBNAME = "Ann";
		// A result with an error leaves the stored name as it was, while a later result with a
		// first_name replaces it.
		Callback("APICallback", new FBResult(string.Empty, "session expired"));
		Assert.Equal("Ann", FacebookInit.FBNAME);
		Callback("APICallback", new FBResult("{\"first_name\":\"Bea\"}", null));
		Assert.Equal("Bea", FacebookInit.FBNAME);
	}

	[Fact]
	public void WithNoFacebookAccountTheLoginFailsAndNothingIsSet()
	{
		// With no Facebook argument to Level.Load, after one frame both the label text and FBNAME
		// are still null.
		level = Level.Load("Game");
		level.Step();
		Assert.Null(level.facebookLabel._text);
		Assert.Null(FacebookInit.FBNAME);
	}

	[Fact]
	public void WithTheHighscoreServerDownTheTablesAreKeptAndTheErrorPrinted()
	{
		string printed;
		// The server is static for the whole run, so it is restarted in finally, which keeps it up
		// for later tests even if Run throws.
		Server.Stop();
		try
		{
			printed = Printed(() => { Run(); FinishRequests(); });
		}
		finally
		{
			Server.Start();
		}
		// Each test has a fresh prefs file, so this is the ten-score table the game starts with,
		// unchanged by the failed request.
		Assert.Equal("500 750 1000 1250 1500 1750 2000 2250 2500 3000", SaveGameManager.GetHighScores());
		Assert.Contains("WWW Error: ", printed);
	}

	[Fact]
	public void AScorePostedWithoutANameIsAnonymous()
	{
		Run();
		// A post with a null name and score 4242 is stored under the name Anonymous.
		// FinishRequests lets it complete before AllScores reads it back through the proxy.
		level.highscores.PostJSONObject(null, null, "4242", "1");
		FinishRequests();
		Assert.Contains("{\"name\":\"Anonymous\",\"score\":4242}", AllScores());
	}
}
