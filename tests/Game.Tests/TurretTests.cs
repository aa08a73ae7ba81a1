/*
 * Tests of turret firing range and rate, kill counting toward achievements, turret hit points and
 * flying turrets. Shots counts the TurretShoot clips played by a turret's AudioSource. ShootAt
 * fires a copy of the player's bullet from the turret's own transform so that it strikes that
 * turret within the tenth of a second it waits. Flying turrets are spawned through the scene and
 * tracked in scene._flyingTurrets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TurretTests : GameTest
{
	static int Shots(GameObject turret)
	{
		// The c && test skips entries that are null or destroyed, using Unity's bool conversion.
		return turret.GetComponent<AudioSource>().played.Count(c => c && c.name == "TurretShoot");
	}

	void ShootAt(GameObject turret)
	{
		var bullet = (GameObject)Object.Instantiate(player._basicBullet);
		bullet.GetComponent<Bullet>()._bulletSpawnTrans = turret.transform;
		level.Wait(0.1f);
	}

	[Fact]
	public void TurretsFireOnceASecondOnlyBetweenTwentyAndAHundredSixty()
	{
		Run();
		SafeTunnel();
		level.Wait(1);
		// Turrets at z 10, 60 and 170: only the one at 60 fires, while 10 and 170 lie on either
		// side of the firing band.
		GameObject near = Spawn("Prefabs/TurretParent", new Vector3(5, 0, 10), Quaternion.Euler(0, 0, 90));
		GameObject inRange = Spawn("Prefabs/TurretParent", new Vector3(0, -5, 60), Quaternion.identity);
		GameObject far = Spawn("Prefabs/TurretParent", new Vector3(-5, 0, 170), Quaternion.Euler(0, 0, -90));
		// Three shots in 2.5 seconds fits one shot a second, with the first soon after the turret
		// appears.
		level.Wait(2.5f);
		Assert.Equal(0, Shots(near));
		Assert.Equal(3, Shots(inRange));
		Assert.Equal(0, Shots(far));
		Assert.Contains(All<Bullet>(), b => b._isNMEShot);
	}

	[Fact]
	public void KillsAreSavedAndUnlockTheirAchievementPastTheTarget()
	{
		Run();
		SafeTunnel();
		// Fifty saved kills plus this one give 51, which unlocks the turrets achievement.
		SaveGameManager.SetAchSavedData(PlayServiceManager.ACH_TURRETS._id, 50);
		ShootAt(Spawn("Prefabs/TurretParent", new Vector3(0, -5, 200), Quaternion.identity));
		Assert.Equal(51, PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_TURRETS));
		Assert.Contains("achievement_turrets", GooglePlayManager.instance.achievements);

		// Nine plus one flying kill gives 10, which does not unlock the in-the-sky achievement but
		// does unlock in-hover. The destroyed turret leaves the scene's list, bringing the total
		// destroyed count to 2.
		SaveGameManager.SetAchSavedData(PlayServiceManager.ACH_INTHESKY._id, 9);
		scene.SpawnFlyingTurret(Scene.FlyingSpawnLocations.Left, false);
		GameObject flying = scene._flyingTurrets.Last();
		level.Step();
		ShootAt(flying);
		Assert.False(flying);
		Assert.Empty(scene._flyingTurrets);
		Assert.Equal(10, PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_INTHESKY));
		Assert.DoesNotContain("achievement_inthesky", GooglePlayManager.instance.achievements);
		Assert.Contains("achievement_inhover", GooglePlayManager.instance.achievements);
		Assert.Equal(2, scene.GetTurretsDestroyedCount());
	}

	[Fact]
	public void ATurretBlowsUpOnlyOnceItsLastHitPointIsGone()
	{
		Run();
		SafeTunnel();
		GameObject turret = Spawn("Prefabs/TurretParent", new Vector3(0, -5, 200), Quaternion.identity);
		// With 2 hit points, the first bullet leaves the turret standing and the second destroys
		// it.
		turret.GetComponent<Turret>()._hp = 2;
		ShootAt(turret);
		Assert.True(turret);
		ShootAt(turret);
		Assert.False(turret);
	}

	[Fact]
	public void ANewFlyingTurretCanSendTheOthersAway()
	{
		Run();
		SafeTunnel();
		// The first flying turret settles within 1.5 seconds.
		scene.SpawnFlyingTurret(Scene.FlyingSpawnLocations.Right, false);
		GameObject first = scene._flyingTurrets.Last();
		level.Wait(1.5f);
		Assert.True(first.GetComponent<FlyingTurretPositioning>()._arrived);

		// Spawning with true resets the earlier turret's _arrived, while the new turret settles in
		// its place.
		scene.SpawnFlyingTurret(Scene.FlyingSpawnLocations.Bottom, true);
		level.Wait(1.5f);
		Assert.False(first.GetComponent<FlyingTurretPositioning>()._arrived);
		Assert.True(scene._flyingTurrets.Last().GetComponent<FlyingTurretPositioning>()._arrived);
	}
}
