/*
 * Drives the whole game through GameTest's helpers: each test loads a level with Level.Load or
 * Run, moves game time with level.Wait and level.Step, feeds keys, swipes and menu words through
 * level.Command, and then checks the scene, the player, the audio sources, saved data and service
 * objects such as GooglePlayManager and ManageAdMob, whose lists record what was sent. An
 * assertion made right after a Command, with no Wait or Step between, shows that the command acts
 * at once. Time-based checks bracket an event between two waits, so each figure is a window in
 * seconds rather than an exact moment.
 */
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each of the game's features, run from the start's own level loading.
/// </summary>
public class FeatureTests : GameTest
{
	[Fact]
	public void StartScreenCountsParticipationAndUnlocksYouCameBackOnALaterVisit()
	{
		level = Level.Load("StartScreen");
		level.Wait(0.2f);
		// After one visit, participation is already unlocked while the comeback achievement has
		// only reached a count of 1.
		Assert.Contains("achievement_participation", GooglePlayManager.instance.achievements);
		Assert.DoesNotContain("achievement_youcameback", GooglePlayManager.instance.achievements);
		Assert.Equal(1, PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_YOUCAMEBACK));

		// Loading the start screen a second time counts as the later visit and unlocks the
		// comeback achievement; the start screen builds no tunnel sections.
		level = Level.Load("StartScreen");
		level.Wait(0.2f);
		Assert.Contains("achievement_youcameback", GooglePlayManager.instance.achievements);
		Assert.Empty(scene._setups);
	}

	[Fact]
	public void HelpScreensCountTheInstructionsAndBuildNoTunnel()
	{
		level = Level.Load("HelpScene");
		level.Wait(0.2f);
		// Viewing the instructions counts once, and a help screen neither builds Setups nor counts
		// as a play.
		Assert.Equal(1, PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_INSTRUCTIONS));
		Assert.Empty(All<Setups>());
		Assert.Equal(0, SaveGameManager.GetPlayCount());

		level = Level.Load("HelpSceneInline");
		level.Wait(0.2f);
		// A second help screen leaves the count at 1, so repeat viewing does not add to it.
		Assert.Equal(1, PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_INSTRUCTIONS));
		Assert.Empty(All<Setups>());
	}

	[Fact]
	public void ARunBuildsThreeSectionsCountsThePlayAndReplacesPassedSections()
	{
		Run();
		SafeTunnel();
		Assert.NotNull(player);
		Assert.Equal(1, SaveGameManager.GetPlayCount());
		// Three sections exist at a time: the first starts at z -20 and each next one lies 320
		// further on, e.g. -20, 300, 620.
		Assert.Equal(3, scene._setups.Count);
		Assert.Equal(-20, scene._setups[0].transform.position.z, 0);
		Assert.Equal(320, scene._setups[1].transform.position.z - scene._setups[0].transform.position.z, 0);

		GameObject first = scene._setups[0];
		// The sections move toward negative z while the player stays put, so after 1 s the first
		// has slid below -20 and the distance counter has grown.
		level.Wait(1);
		Assert.True(first.transform.position.z < -20);
		Assert.True(scene.GetDistanceTraveled() > 0);

		// By 10 s in total the first section has been destroyed (a destroyed Object tests false)
		// and a new one appended at the same 320 spacing, so the count is back to 3.
		level.Wait(9);
		Assert.False(first);
		Assert.Equal(3, scene._setups.Count);
		Assert.Equal(320, scene._setups[2].transform.position.z - scene._setups[1].transform.position.z, 0);
	}

	[Fact]
	public void SectionsAreLitWithSignsAndPickupsAndGetEnemiesByTheDifficultysOdds()
	{
		Run();
		Setups section = scene._setups[0].GetComponent<Setups>();
		// Every row of walls in a section has at least three lit beams.
		foreach (Transform row in section.transform)
			Assert.True(row.Cast<Transform>().Count(w => w.GetComponent<BeamState>()._beamOn) >= 3);
		Assert.Contains(All<Renderer>(), r => r.name == "Sign_Prefab(Clone)");
		Assert.NotEmpty(All<Collectable>());
		Assert.Empty(All<Turret>());

		// Setting the distance to 7501 raises the difficulty to 4, as asserted after the loop.
		scene._distanceTraveled = 7501;
		bool blocker = false;
		for (int i = 0; i < 12; i++)
		{
			// Pushing the first section back to z -351 makes it count as passed, so each step
			// brings in a fresh section drawn at the new difficulty; twelve of them give a random
			// wall twelve chances to appear, and blocker keeps any hit.
			scene._setups[0].transform.position = new Vector3(0, 0, -351);
			level.Step();
			blocker |= All<Collider>().Any(c => c.tag == "Blocker");
		}
		level.Step();
		Assert.Equal(4, GameState.GetDifficulty());
		// A ground turret and flying turrets both turn up at difficulty 4, whose odds give them
		// bands of about 20 and 10 out of 99.
		Assert.Contains(All<Turret>(), t => !t._flying);
		Assert.True(blocker);
		Assert.NotEmpty(scene._flyingTurrets);
	}

	[Fact]
	public void KeysAndSwipesTurnJumpDropAndShoot()
	{
		Run();
		SafeTunnel();
		level.Command("RightArrow");
		level.Wait(1);
		// The status text names the lane; the trailing space in "lane Bottom " keeps it from
		// matching BottomRight or BottomLeft.
		Assert.Contains("lane BottomRight", level.Status());
		level.Command("swipe left");
		level.Wait(1);
		Assert.Contains("lane Bottom ", level.Status());

		// A jump lifts the player from its resting y of -5 and slows time while airborne; within
		// 3.3 s it is back at -5, and by 5.3 s time runs at full speed again.
		level.Command("UpArrow");
		level.Wait(0.3f);
		Assert.True(player.transform.localPosition.y > -4);
		Assert.True(Time.timeScale < 1);
		level.Wait(3);
		Assert.Equal(-5, player.transform.localPosition.y);
		level.Wait(2);
		Assert.Equal(1, Time.timeScale);
		// A swipe up jumps as the up arrow does; the 5 s wait lets it land and time recover before
		// fuel is read.
		level.Command("swipe up");
		level.Wait(0.3f);
		Assert.True(player.transform.localPosition.y > -4);
		level.Wait(5);

		int fuel = player._fuel;
		level.Command("DownArrow");
		// Dropping costs one or two units of fuel on the spot, checked with no wait after the
		// command.
		Assert.InRange(player._fuel, fuel - 2, fuel - 1);

		// One shot by key, a step, then one by tap, so each input has to fire its own bullet for
		// the count to reach 2.
		level.Command("Space");
		level.Step();
		level.Command("tap");
		Assert.Equal(2, All<Bullet>().Length);
	}

	[Fact]
	public void BlockersEnemyShotsAndDarkBeamsHurtAndDeathEndsTheRun()
	{
		Run();
		SafeTunnel();
		// A full block placed on the player costs 10 hp, leaving 90.
		Spawn("Prefabs/Fullblock_Prefab", player.transform.position, player.transform.rotation);
		level.Wait(0.1f);
		Assert.Equal(90, player._hp);

		// A copy of the turret prefab's basic bullet, with its spawn transform set to the
		// player's, hits the player within 0.1 s for another 10 hp and is destroyed by the hit.
		GameObject shot = (GameObject)Object.Instantiate(((GameObject)Resources.Load("Prefabs/TurretParent")).GetComponent<Turret>()._basicBullet);
		shot.GetComponent<Bullet>()._bulletSpawnTrans = player.transform;
		level.Wait(0.1f);
		Assert.Equal(80, player._hp);
		Assert.False(shot);

		// With every beam dark the player loses hp over time: 1.1 s takes it from 80 to somewhere
		// between 50 and 70.
		foreach (BeamState beam in All<BeamState>())
			beam._beamOn = false;
		level.Wait(1.1f);
		Assert.InRange(player._hp, 50, 70);

		// D kills the player at once, deactivating the player's root object; PlayToGameOver then
		// gives true when game over comes within 10 s.
		level.Command("D");
		Assert.False(player.transform.root.gameObject.activeSelf);
		Assert.True(level.PlayToGameOver(10));
		// Game over makes exactly one banner ad request and submits the distance leaderboard, and
		// the camera's Gradient child is switched on and fades to almost opaque within 3 s.
		Assert.Equal(new[] { "banner shown" }, ManageAdMob.requests);
		Assert.Contains("leaderboard_distance", GooglePlayManager.instance.scores.Keys);
		Renderer gradient = Camera.main.transform.FindChild("Gradient").GetComponent<Renderer>();
		Assert.True(gradient.enabled);
		level.Wait(3);
		Assert.True(gradient.material.color.a > 0.9f);
	}

	[Fact]
	public void APlayerShotBlowsUpAFiringTurretAndCountsIt()
	{
		Run();
		SafeTunnel();
		// The turret stands at y -5, the player's resting height, 60 ahead, and has fired within
		// 1.2 s.
		GameObject turret = Spawn("Prefabs/TurretParent", new Vector3(0, -5, 60), Quaternion.identity);
		level.Wait(1.2f);
		Assert.Contains(turret.GetComponent<AudioSource>().played, c => c.name == "TurretShoot");

		// The player's shot destroys it within 0.5 s, which counts it, unlocks the turret
		// achievement, throws two shrapnel pieces and plays both destroy sounds in order.
		level.Command("Space");
		level.Wait(0.5f);
		Assert.False(turret);
		Assert.Equal(1, scene.GetTurretsDestroyedCount());
		Assert.Equal(1, PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_TURRETS));
		Assert.Contains("achievement_pewpewpew", GooglePlayManager.instance.achievements);
		Assert.Equal(2, All<Shrapnel>().Length);
		Assert.Equal(new[] { "TurretDestroy1", "TurretDestroy2" }, SoundManager.AUDIOSOURCESFX.played.Select(c => c.name).Where(n => n.StartsWith("TurretDestroy")));
	}

	[Fact]
	public void AFlyingTurretFliesInFiresFliesAwayAndIsRemoved()
	{
		Run();
		SafeTunnel();
		scene.SpawnFlyingTurret(Scene.FlyingSpawnLocations.Top, false);
		// A flying turret spawned this way joins scene._flyingTurrets, so the last entry is this
		// one.
		GameObject flying = scene._flyingTurrets.Last();
		// It holds fire while flying in, has arrived and fired by 1.8 s, is leaving by 5.5 s, and
		// by 6.5 s is destroyed and gone from the list.
		level.Wait(0.3f);
		Assert.DoesNotContain(flying.GetComponent<AudioSource>().played, c => c.name == "TurretShoot");
		level.Wait(1.5f);
		Assert.True(flying.GetComponent<FlyingTurretPositioning>()._arrived);
		Assert.Contains(flying.GetComponent<AudioSource>().played, c => c.name == "TurretShoot");

		level.Wait(3.7f);
		Assert.False(flying.GetComponent<FlyingTurretPositioning>()._arrived);
		level.Wait(1);
		Assert.False(flying);
		Assert.DoesNotContain(flying, scene._flyingTurrets);
	}

	[Fact]
	public void MusicLoopsEffectsPlayAndEachCanBeMuted()
	{
		Run();
		Assert.Equal("Music", SoundManager.AUDIOSOURCEMUSIC.clip.name);
		Assert.True(SoundManager.AUDIOSOURCEMUSIC.loop && SoundManager.AUDIOSOURCEMUSIC.isPlaying);
		level.Command("RightArrow");
		Assert.Contains(SoundManager.AUDIOSOURCESFX.played, c => c.name == "Move");

		// Music and effects mute separately, each mirrored in a GameState flag and shown at the
		// end of the status line, and sound on clears both.
		level.Command("music off");
		Assert.True(SoundManager.AUDIOSOURCEMUSIC.mute && GameState.MUTEMUSIC);
		Assert.False(SoundManager.AUDIOSOURCESFX.mute);
		level.Command("sfx off");
		Assert.True(SoundManager.AUDIOSOURCESFX.mute && GameState.MUTESFX);
		Assert.EndsWith("music muted  sfx muted", level.Status());
		level.Command("sound on");
		Assert.False(SoundManager.AUDIOSOURCEMUSIC.mute || SoundManager.AUDIOSOURCESFX.mute || GameState.MUTEMUSIC || GameState.MUTESFX);

		// The flag outlives the run: set before Run, it mutes the new effects source.
		GameState.MUTESFX = true;
		Run();
		Assert.True(SoundManager.AUDIOSOURCESFX.mute);
	}

	[Fact]
	public void SavedDataIsSetUpOnTheFirstRunAndKeptAcrossRuns()
	{
		level = Level.Load("StartScreen");
		level.Step();
		// With no saved data the first start writes ten default scores from 500 to 3000 and ten
		// CPU names, each name followed by a space.
		Assert.Equal("500 750 1000 1250 1500 1750 2000 2250 2500 3000", SaveGameManager.GetHighScores());
		Assert.Equal("CPU CPU CPU CPU CPU CPU CPU CPU CPU CPU ", SaveGameManager.GetNamesTable());
		// The trying achievement's saved value is set to 4 by hand, and after two runs the check
		// reports that same 4.
		SaveGameManager.SetAchSavedData(PlayServiceManager.ACH_TRYING._id, 4);

		int total = 0;
		for (int run = 1; run <= 2; run++)
		{
			Run();
			level.Command("D");
			level.PlayToGameOver(10);
			// Each run's distance is cut to an int before summing, so the saved total must be a
			// sum of whole distances, e.g. 12.7 and 8.9 give 20.
			total += (int)scene.GetDistanceTraveled();
			Assert.Equal(run, SaveGameManager.GetPlayCount());
		}
		Assert.Equal(total, SaveGameManager.GetLeaderBoardSavedData(PlayServiceManager.TOTALDISTANCE._id));

		Assert.Equal(4, PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_TRYING));
	}

	[Fact]
	public void TopScoresAreFetchedOnStartAndTheRunsScoreIsPostedAtGameOver()
	{
		using (var client = new HttpClient())
		{
			// Two scores above a million are posted to the scoreboard server first, so they top
			// the table that the game fetches when it starts.
			foreach (var score in new[] { ("Ada", "1000001"), ("Bo Li", "1000002") })
			{
				var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "name", score.Item1 }, { "score", score.Item2 }, { "avatar", "a" }, { "level", "1" } });
				client.PostAsync("http://db.scoreboard.example/p4/br/highscore.php", form).Result.EnsureSuccessStatusCode();
			}
		}
		Run(facebook: "Cleo");
		FinishRequests();
		Assert.StartsWith("1000002 1000001 ", SaveGameManager.GetHighScores());
		// A space inside a name is stored as a non-breaking space, since the names table is
		// space-separated.
		Assert.StartsWith("Bo\u00a0Li Ada ", SaveGameManager.GetNamesTable());

		level.Command("D");
		// Game over prints the fetched table and posts this run's distance under the Facebook name
		// given to Run.
		string printed = Printed(() => level.PlayToGameOver(10));
		Assert.Contains("Highscores:\n  Bo\u00a0Li 1000002\n  Ada 1000001\n", printed.Replace("\r", ""));
		Assert.Contains("{\"name\":\"Cleo\",\"score\":" + (int)scene.GetDistanceTraveled() + "}", AllScores());
	}

	[Fact]
	public void AFacebookUserSignedInOrLoggedInIsNamedAndHidingTheGameFreezesTime()
	{
		level = Level.Load("Game", facebook: "Ann");
		level.Step();
		// A user already signed in shows Connected and one who logs in shows Logged In; either way
		// the name and a large picture address are set.
		Assert.Equal("Connected", level.facebookLabel._text);
		Assert.Equal("Ann", FacebookInit.FBNAME);
		Assert.Equal("http://graph.example/ann/picture?type=large", FacebookInit.FBAVATARURL);

		// Hiding the game sets the time scale to 0, so 0.5 s of waiting leaves Time.time
		// unchanged; showing it again restores 1.
		FB.SetGameShown(false);
		Assert.Equal(0, Time.timeScale);
		float time = Time.time;
		level.Wait(0.5f);
		Assert.Equal(time, Time.time);
		FB.SetGameShown(true);
		Assert.Equal(1, Time.timeScale);

		level = Level.Load("Game", facebookLogin: "Bea");
		level.Step();
		Assert.Equal("Logged In", level.facebookLabel._text);
		Assert.Equal("Bea", FacebookInit.FBNAME);
		Assert.Equal("http://graph.example/bea/picture?type=large", FacebookInit.FBAVATARURL);
	}

	[Fact]
	public void PlayServicesConnectLoadThePlayerUnlockAndSubmit()
	{
		Run(playerName: "Ann");
		Assert.Equal("Ann", PlayServiceManager.GAMECENTERNAME);
		Assert.Contains("achievement_instructions", GooglePlayManager.instance.achievements);

		// DISTANCE takes the value given, while TOTALDISTANCE adds each increment: 300 then 200
		// make 500.
		PlayServiceManager.LB_UpdateDirectly(PlayServiceManager.DISTANCE, 300);
		PlayServiceManager.LB_UpdateLeaderBoardIncremental(PlayServiceManager.TOTALDISTANCE, 300);
		PlayServiceManager.LB_UpdateLeaderBoardIncremental(PlayServiceManager.TOTALDISTANCE, 200);
		Assert.Equal(300, GooglePlayManager.instance.scores["leaderboard_distance"]);
		Assert.Equal(500, GooglePlayManager.instance.scores["leaderboard_totaldistance"]);
		Assert.Contains("leaderboard leaderboard_distance best 300", Printed(() => level.Command("leaderboard distance")));
	}

	[Fact]
	public void LogoFadesShrapnelFliesUiSortsOnTopAndTouchTolerancesChange()
	{
		Run(RuntimePlatform.IPhonePlayer);
		// On iPhone the Facebook label sits in the UI sorting layer and the touch tolerances start
		// at 35 and 0.5; the logo is gone within 2 s.
		Assert.Equal("UI", level.facebookLabel.renderer.sortingLayerName);
		Assert.Equal(35, level.easyTouch.StationnaryTolerance);
		Assert.Equal(0.5f, level.easyTouch.swipeTolerance);
		level.Wait(2);
		Assert.False(level.logo);

		level.Command("D");
		// The shrapnel is collected right after the player dies; after one step both pieces are
		// ahead of the player in z and the stationary tolerance has risen to 50, and all shrapnel
		// is gone within 3.1 s.
		Shrapnel[] shrapnel = All<Shrapnel>();
		level.Step();
		Assert.Equal(2, shrapnel.Length);
		Assert.True(shrapnel.All(s => s.transform.position.z > player.transform.position.z));
		Assert.Equal(50, level.easyTouch.StationnaryTolerance);
		level.Wait(3.1f);
		Assert.Empty(All<Shrapnel>());
	}
}
