/*
 * Checks the odds tables by sampling: Share calls a draw 6000 times and scales the hit count to a
 * width out of 99, the size of the 1-to-99 roll, so it compares directly with a band in the table.
 * Each theory sets a difficulty and checks each band within a few points.
 */
using System;
using System.Linq;
using Xunit;

/// <summary>
/// The odds tables: each draw is a roll of 1 to 99 mapped onto bands of the difficulty's odds.
/// </summary>
public class GameStateTests : GameTest
{
	/// <summary>
	/// At 6000 draws a band of 15 has a spread of about 0.46 on the 99 scale, so a tolerance of 2.5
	/// is over five spreads wide.
	/// </summary>
	const int Rolls = 6000;

	static double Share<T>(Func<T> draw, T value)
	{
		int hits = 0;
		for (int i = 0; i < Rolls; i++)
		{
			if (draw().Equals(value))
				hits++;
		}
		// For example, 1000 hits give 1000 × 99 / 6000 = 16.5.
		return hits * 99.0 / Rolls;
	}

	[Theory]
	[InlineData(1, 15, 65)]
	[InlineData(2, 10, 75)]
	[InlineData(3, 20, 60)]
	[InlineData(4, 20, 60)]
	[InlineData(5, 25, 45)]
	public void CollectableBandsFollowTheDifficultysOdds(int difficulty, int single, int nothing)
	{
		GameState.OddsInit();
		GameState.SetDifficulty(difficulty);
		Assert.InRange(Share(GameState.WhatCollectable, GameState.CollectableToSpawn.singleCollectable), single - 2.5, single + 2.5);
		Assert.InRange(Share(GameState.WhatCollectable, GameState.CollectableToSpawn.nothing), nothing - 3, nothing + 3);
		// The jumpTribleOverRed collectable has no band at any of these difficulties.
		Assert.Equal(0, Share(GameState.WhatCollectable, GameState.CollectableToSpawn.jumpTribleOverRed));
	}

	[Theory]
	[InlineData(1, 0, 9, 0)]
	[InlineData(2, 25, 25, 0)]
	[InlineData(3, 25, 30, 5)]
	[InlineData(4, 20, 40, 10)]
	[InlineData(5, 20, 45, 10)]
	public void EnemyBandsFollowTheDifficultysOdds(int difficulty, int turret, int wall, int flying)
	{
		GameState.OddsInit();
		GameState.SetDifficulty(difficulty);
		Assert.InRange(Share(GameState.WhatShouldISpawn, GameState.ThingToSpawn.Turret), turret - 2.5, turret + 2.5);
		Assert.InRange(Share(GameState.WhatShouldISpawn, GameState.ThingToSpawn.Wall), wall - 3, wall + 3);
		Assert.InRange(Share(GameState.WhatShouldISpawn, GameState.ThingToSpawn.FlyingTurret), flying - 1.5, flying + 1.5);
	}

	[Theory]
	[InlineData(1, 45, 10, 0)]
	[InlineData(2, 35, 20, 0)]
	[InlineData(3, 33, 33, 0)]
	[InlineData(4, 33, 33, 0)]
	[InlineData(5, 20, 20, 19)]
	public void TunnelTypesFollowTheDifficultyAndOnlyTheHardestIsRandom(int difficulty, int counterClockwise, int split, int random)
	{
		GameState.SetDifficulty(difficulty);
		Func<Setups.TunnelType> type = () => GameState.WhatTunnelShouldISpawn().tunnelType;
		Assert.InRange(Share(type, Setups.TunnelType.SpiralCounterClockwise), counterClockwise - 3, counterClockwise + 3);
		Assert.InRange(Share(type, Setups.TunnelType.SpiralSplit), split - 3, split + 3);
		// Only difficulty 5 gives the Random type a band.
		Assert.InRange(Share(type, Setups.TunnelType.Random), random - 2.5, random + 2.5);
		// Every drawn tunnel also has a minimum length of at least 1.
		Assert.True(GameState.WhatTunnelShouldISpawn()._lengthMin >= 1);
	}

	[Fact]
	public void DifficultyIsClampedToOneToFive()
	{
		GameState.SetDifficulty(0);
		Assert.Equal(1, GameState.GetDifficulty());
		GameState.SetDifficulty(9);
		Assert.Equal(5, GameState.GetDifficulty());
		GameState.SetDifficulty(3);
		Assert.Equal(3, GameState.GetDifficulty());
	}

	[Fact]
	public void RepairsNeedAPlayerAndComeTwiceAsOftenAtLowHealth()
	{
		// Before Run there is no player and repairs never come; with one they take about 10 out of
		// 99, and at 20 hp about 20.
		Assert.Equal(0, Share(GameState.RepairCollectable, true));
		Run();
		Assert.InRange(Share(GameState.RepairCollectable, true), 8, 12);
		player._hp = 20;
		Assert.InRange(Share(GameState.RepairCollectable, true), 17, 23);
	}
}
