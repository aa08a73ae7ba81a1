/*
 * Tests of the player's health, fuel, landings and pickups. Each test starts a run with Run,
 * clears hazards with SafeTunnel so that only its own actions change health and fuel, then sets
 * the player's fields directly and steps or waits frames before checking the outcome.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	/// <summary>
	/// Puts a full blocker on the player's own position and rotation, then waits a tenth of a
	/// second so the hit is taken before the next call.
	/// </summary>
	void HitByBlocker()
	{
		Spawn("Prefabs/Fullblock_Prefab", player.transform.position, player.transform.rotation);
		level.Wait(0.1f);
	}

	[Fact]
	public void ThePlayerDiesOnlyWhenHealthIsExactlyZero()
	{
		Run();
		SafeTunnel();
		// Worked case: two hits from 15 leave -5, so each hit takes 10, and the player's root
		// object stays active because health went past zero without landing on it.
		player._hp = 15;
		HitByBlocker();
		HitByBlocker();
		Assert.Equal(-5, player._hp);
		Assert.True(player.transform.root.gameObject.activeSelf);

		// From 10, a single hit lands on exactly 0 and the root object is deactivated.
		player._hp = 10;
		HitByBlocker();
		Assert.False(player.transform.root.gameObject.activeSelf);
	}

	[Fact]
	public void FuelBurnsOverTimeAndRunningOutKillsThePlayer()
	{
		Run();
		SafeTunnel();
		// Three seconds of play burn 3 or 4 units of fuel; the range allows for frame timing.
		int fuel = player._fuel;
		level.Wait(3);
		Assert.InRange(fuel - player._fuel, 3, 4);

		// With 1 unit left, a second of burning brings fuel to exactly 0, and the player's root
		// object goes inactive.
		player._fuel = 1;
		level.Wait(1);
		Assert.Equal(0, player._fuel);
		Assert.False(player.transform.root.gameObject.activeSelf);
	}

	[Fact]
	public void ALandingOnALitBeamIsGoodAndOnADarkBeamBad()
	{
		Run();
		SafeTunnel();
		// SafeTunnel lit every beam, so the landing that follows the UpArrow command within three
		// seconds plays GreenLanding and spawns the good-landing effect.
		level.Command("UpArrow");
		level.Wait(3);
		Assert.Contains(SoundManager.AUDIOSOURCESFX.played, c => c.name == "GreenLanding");
		Assert.Contains(All<FadeOff>(), fx => fx.name == "GoodLandingFX(Clone)");

		// Beams are turned dark 0.3 seconds after the second command, before the player comes
		// down, so the landing plays RedLanding and costs health.
		level.Command("UpArrow");
		level.Wait(0.3f);
		foreach (BeamState beam in All<BeamState>())
			beam._beamOn = false;
		level.Wait(3);
		Assert.Contains(SoundManager.AUDIOSOURCESFX.played, c => c.name == "RedLanding");
		Assert.True(player._hp < 100);
	}

	[Fact]
	public void PickupsAddTenAndAreGoneWithFuelAndHealthCappedAtAHundred()
	{
		Run();
		SafeTunnel();
		// Worked case: 50 fuel plus a pickup gives about 60 (59 allows for that frame's burn), and
		// 95 health plus a repair is capped at 100. Both pickups are destroyed, and the scene
		// counts 2 collectables.
		player._fuel = 50;
		player._hp = 95;
		GameObject fuel = Spawn("Prefabs/Collectable_Prefab", player.transform.position, Quaternion.identity);
		GameObject repair = Spawn("Prefabs/Repair_Prefab", player.transform.position, Quaternion.identity);
		level.Step();
		level.Step();
		Assert.InRange(player._fuel, 59, 60);
		Assert.Equal(100, player._hp);
		Assert.False(fuel);
		Assert.False(repair);
		Assert.Equal(2, scene.GetCollectables());

		// From 95, a pickup would give 105, so fuel is capped at 100.
		player._fuel = 95;
		Spawn("Prefabs/Collectable_Prefab", player.transform.position, Quaternion.identity);
		level.Step();
		level.Step();
		Assert.Equal(100, player._fuel);
	}
}
