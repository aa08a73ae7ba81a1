/*
 * Tests of the scene's difficulty thresholds, distance achievements, section recycling, random
 * prefab choice, the opening camera and the interstitial shown at game over. Each test writes the
 * scene's fields or PlayerPrefs directly, then steps frames and checks GameState, the service
 * managers or the section list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
	[Fact]
	public void DifficultyRisesPastEachDistanceThreshold()
	{
		Run();
		SafeTunnel();
		// A distance of 2500 still gives difficulty 1, and one unit past 2500, 5000, 7500 and
		// 12500 gives 2 through 5. So each bound counts only once it is exceeded.
		foreach (var (distance, difficulty) in new[] { (2500f, 1), (2501f, 2), (5001f, 3), (7501f, 4), (12501f, 5) })
		{
			scene._distanceTraveled = distance;
			level.Step();
			Assert.Equal(difficulty, GameState.GetDifficulty());
		}
	}

	[Fact]
	public void DistanceAchievementsUnlockAndAHitRestartsTheDamageFreeDistance()
	{
		Run();
		SafeTunnel();
		// A distance of 25001 and a damage-free stretch of 5000 unlock three achievements in the
		// same frame.
		scene._distanceTraveled = 25001;
		scene._distanceNoDamage = 5000;
		level.Step();
		Assert.Contains("achievement_notbad", GooglePlayManager.instance.achievements);
		Assert.Contains("achievement_impossible", GooglePlayManager.instance.achievements);
		Assert.Contains("achievement_noproblem", GooglePlayManager.instance.achievements);

		// A blocker hit restarts the damage-free distance. The check uses below 1 rather than 0 to
		// allow for distance added within that frame.
		Spawn("Prefabs/Fullblock_Prefab", player.transform.position, player.transform.rotation);
		level.Step();
		Assert.True(scene._distanceNoDamage < 1);
	}

	[Fact]
	public void TheFirstThreeSectionsGetNoEnemiesAndTheCameraComesDown()
	{
		// Before start is pressed, the camera sits at (0, 20, 20). Even at difficulty 4, the
		// opening sections hold no turrets, blockers or flying turrets.
		level = Level.Load("Game");
		level.Step();
		Assert.Equal(new Vector3(0, 20, 20), Camera.main.transform.position);
		GameState.SetDifficulty(4);
		level.Step();
		Assert.Empty(All<Turret>());
		Assert.DoesNotContain(All<Collider>(), c => c.tag == "Blocker");
		Assert.Empty(scene._flyingTurrets);

		// Thirteen seconds after start, the camera has come down to (0, 0, -12).
		level.PressStart();
		level.Wait(13);
		Assert.Equal(new Vector3(0, 0, -12), Camera.main.transform.position);
	}

	[Fact]
	public void ASectionIsReplacedOnlyOnceItPassesItsEnd()
	{
		Run();
		SafeTunnel();
		level.Wait(1.2f);
		// At z -349.3, the first section survives one frame, and the next frame's movement takes
		// it past its end so it is destroyed. Three sections remain, with the new one placed 320
		// ahead of its neighbour (checked to one decimal), and SpawnDelay reports true.
		GameObject first = scene._setups[0];
		first.transform.position = new Vector3(0, 0, -349.3f);
		level.Step();
		Assert.True(first);
		level.Step();
		Assert.False(first);
		Assert.Equal(3, scene._setups.Count);
		Assert.Equal(scene._setups[1].transform.position.z + 320, scene._setups[2].transform.position.z, 1);
		Assert.True(scene.SpawnDelay());
	}

	[Fact]
	public void TheLastPrefabOfEachGroupCanBeChosen()
	{
		Run();
		SafeTunnel();
		// The extra prefab is appended, so it is the last entry of every group.
		GameObject other = Level.SectionPrefab();
		other.name = "Other";
		foreach (var group in new[] { scene._setupsGroup1, scene._setupsGroup2, scene._setupsGroup3, scene._spawnSetups })
			group.Add(other);
		var picked = new HashSet<string>();
		// GameTest seeds Random with 3, so these eight rounds pick the same way on every run. Each
		// round records the index and name of every initial section, plus the name of one
		// replacement prefixed "new ". The superset check then needs Other in each of the three
		// starting slots and once as a replacement.
		for (int i = 0; i < 8; i++)
		{
			scene.Init();
			picked.UnionWith(scene._setups.Select((section, k) => k + section.name));
			// At z -351 the first section is already past its end, so the next step replaces it,
			// and the new section appears at index 2.
			scene._setups[0].transform.position = new Vector3(0, 0, -351);
			level.Step();
			picked.Add("new " + scene._setups[2].name);
		}
		Assert.Superset(new HashSet<string> { "0Other(Clone)", "1Other(Clone)", "2Other(Clone)", "new Other(Clone)" }, picked);
	}

	[Fact]
	public void EveryFifthPlayEndsWithAnInterstitial()
	{
		level = Level.Load("StartScreen");
		level.Step();
		// With PlayCount preset to 4, this run is the fifth. Game over then hides the banner and
		// shows an interstitial, in that order, with no other ad requests.
		PlayerPrefs.SetInt("PlayCount", 4);
		PlayerPrefs.Save();
		Run();
		level.Command("D");
		level.PlayToGameOver(10);
		Assert.Equal(new[] { "banner hidden", "interstitial shown" }, ManageAdMob.requests);
		Assert.Contains("achievement_interstitial", GooglePlayManager.instance.achievements);
	}
}
