/*
 * Tests of how a section lays out its tunnel from the last row of the section before it. Build
 * copies the first spawn setup to z 3000, beyond the run's own sections, and gives it tunnel
 * settings whose minimum equals their maximum so no value is random, then steps a frame to build
 * it. PreviousSectionEndsOn writes the last-row state of scene._setups[1], which the new section
 * starts from. Lit reads back each row as the indices of its lit walls in Level.Walls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A section built with fixed tunnel values, after the run's own sections.
/// </summary>
public class SetupsTests : GameTest
{
	/// <summary>
	/// The gaps argument sets the _skipforgaps bounds, and skips sets the _gaps bounds.
	/// </summary>
	Setups Build(Setups.TunnelType type, int width, int length, int gaps = 0, int skips = 0, int offset = 0)
	{
		var section = (GameObject)Object.Instantiate(scene._spawnSetups[0], new Vector3(0, 0, 3000), Quaternion.identity);
		Setups setups = section.GetComponent<Setups>();
		setups._tunnelSection = new Setups.BuildTunnelSections
		{
			tunnelType = type,
			_widthMin = width, _widthMax = width, _lengthMin = length, _lengthMax = length,
			_skipforgapsMin = gaps, _skipforgapsMax = gaps, _gapsMin = skips, _gapsMax = skips,
			_offsetMin = offset, _offsetMax = offset
		};
		level.Step();
		return setups;
	}

	/// <summary>
	/// The ring indices of the lit walls, row by row.
	/// </summary>
	static List<string> Lit(Setups setups)
	{
		// For each row child, takes its lit wall children, maps them to their index in
		// Level.Walls, sorts them and joins them with commas. A fully dark row gives an empty
		// string.
		return setups.transform.Cast<Transform>().Select(row => string.Join(",", row.Cast<Transform>()
			.Where(w => w.GetComponent<BeamState>()._beamOn).Select(w => System.Array.IndexOf(Level.Walls, w.name)).OrderBy(i => i))).ToList();
	}

	void PreviousSectionEndsOn(params int[] walls)
	{
		// Sets, through reflection, the bool field named by each wall's lowercased name on a fresh
		// LastSectionState. Every other field keeps its default.
		var state = new Setups.LastSectionState();
		foreach (int wall in walls)
			typeof(Setups.LastSectionState).GetField(Level.Walls[wall].ToLowerInvariant()).SetValue(state, true);
		scene._setups[1].GetComponent<Setups>()._myLastSectionState = state;
	}

	/// <summary>
	/// Starting from wall 6 with width 2, every one of the 16 rows shows the same band for its
	/// type.
	/// </summary>
	[Theory]
	[InlineData(Setups.TunnelType.SpiralCounterClockwise, "0,6,7")]
	[InlineData(Setups.TunnelType.SpiralClockWise, "4,5,6")]
	[InlineData(Setups.TunnelType.SpiralSplit, "0,5,6,7")]
	[InlineData(Setups.TunnelType.Random, "0,7")]
	public void EachTunnelTypeLightsItsBandFromThePreviousSectionsLastWall(Setups.TunnelType type, string walls)
	{
		Run();
		PreviousSectionEndsOn(6);
		Setups setups = Build(type, 2, 16);
		Assert.All(Lit(setups), row => Assert.Equal(walls, row));
	}

	[Fact]
	public void AGapLeavesARowDarkAndSignsWarnWhereALitWallGoesDark()
	{
		Run();
		PreviousSectionEndsOn(0);
		// Width 1, length 2, with one gap and one skip, leaves exactly one dark row among the 16:
		// row 4.
		Setups setups = Build(Setups.TunnelType.SpiralCounterClockwise, 1, 2, 1, 1);
		List<string> lit = Lit(setups);
		Assert.Equal(new[] { 4 }, Enumerable.Range(0, 16).Where(row => lit[row] == ""));

		Transform[] rows = setups.transform.Cast<Transform>().ToArray();
		// A sign appears only on a dark wall whose twin in the row before is lit. So no sign may
		// sit in row 0, or rows[row - 1] would be out of range.
		var signs = rows.SelectMany(row => row.Cast<Transform>()).Where(wall => wall.FindChild("Sign_Prefab(Clone)") != null).ToList();
		Assert.NotEmpty(signs);
		foreach (Transform wall in signs)
		{
			int row = System.Array.IndexOf(rows, wall.parent);
			Assert.False(wall.GetComponent<BeamState>()._beamOn);
			Assert.True(rows[row - 1].FindChild(wall.name).GetComponent<BeamState>()._beamOn);
		}
	}

	[Fact]
	public void ALitWallThatGoesDarkAtRowOneGetsASign()
	{
		Run();
		// Width 0 lights exactly one wall in row 0, and that same wall carries a sign in row 1.
		Setups setups = Build(Setups.TunnelType.SpiralCounterClockwise, 0, 1);
		Transform[] rows = setups.transform.Cast<Transform>().ToArray();
		Transform first = rows[0].Cast<Transform>().Single(w => w.GetComponent<BeamState>()._beamOn);
		Assert.NotNull(rows[1].FindChild(first.name).FindChild("Sign_Prefab(Clone)"));
	}

	[Fact]
	public void TurretsAndWallsCanStandOnEachOfTheEightWalls()
	{
		Run();
		// Replacing the first section clears room in the run. Then 30 sections built at difficulty
		// 5 place grounded turrets and blockers on all eight wall names.
		scene._setups[0].transform.position = new Vector3(0, 0, -351);
		level.Step();
		GameState.SetDifficulty(5);
		for (int i = 0; i < 30; i++)
			Build(Setups.TunnelType.SpiralCounterClockwise, 7, 16);
		var walls = All<Turret>().Where(t => !t._flying).Select(t => t.transform.parent.name)
			.Concat(All<Collider>().Where(c => c.tag == "Blocker").Select(c => c.transform.parent.name));
		Assert.Equal(8, walls.Distinct().Count());
	}

	[Fact]
	public void TriplesLayThreeCoinsInALine()
	{
		Run();
		// Twelve copies spaced 320 apart from z 2000 are all built in one frame. Each wall's coins
		// are then written as rounded local y/z, sorted as strings, so z 5 sorts after 10 and 15.
		for (int i = 0; i < 12; i++)
			Object.Instantiate(scene._spawnSetups[0], new Vector3(0, 0, 2000 + i * 320), Quaternion.identity);
		level.Step();
		var layouts = All<BeamState>().Select(wall => string.Join(" ", wall.transform.Cast<Transform>()
			.Where(c => c.name == "Collectable_Prefab(Clone)").Select(c => System.Math.Round(c.localPosition.y) + "/" + System.Math.Round(c.localPosition.z)).OrderBy(p => p))).ToList();
		Assert.Contains("0/10 0/15 0/5", layouts);
		Assert.Contains("5/10 5/15 5/5", layouts);
	}

	[Fact]
	public void TheLastRowIsRecordedAndTheNextSectionStartsFromIt()
	{
		Run();
		PreviousSectionEndsOn(6);
		Setups setups = Build(Setups.TunnelType.SpiralCounterClockwise, 2, 16);
		// The band 0,6,7 is recorded as left, bottomleft and bottom being lit, while right, top
		// and bottomright stay dark.
		Setups.LastSectionState state = setups._myLastSectionState;
		Assert.True(state.left && state.bottomleft && state.bottom);
		Assert.False(state.right || state.top || state.bottomright);

		// With this section in slot 1, the next Build starts from its last row and lights 0,1,7,
		// one step further round than 0,6,7.
		scene._setups[1] = setups.gameObject;
		Assert.Equal("0,1,7", Lit(Build(Setups.TunnelType.SpiralCounterClockwise, 2, 16))[0]);
	}
}
