/*
 * Holds game-wide state in static fields and turns the current difficulty into random spawn
 * choices. SetDifficulty clamps the level to 1 through 5. WhatShouldISpawn, WhatCollectable and
 * WhatTunnelShouldISpawn each roll one random integer and map it onto bands set by that level's
 * table or by hard-coded limits. The enemy and collectable tables are built only by OddsInit, so
 * it must run before the first enemy or collectable roll. The scene, player and main UI references
 * are plain static slots that other scripts fill through the setters and read back through the
 * getters, for example to reach the scene's flying turret list.
 */
using UnityEngine;

public class GameState : MonoBehaviour 
{
	/// <summary>
	/// Percentage weights for one difficulty's collectable roll. WhatCollectable stacks them as
	/// bands in this order: single, nothing, double, triple, jump single, jump triple.
	/// </summary>
	[System.Serializable]
	private class ColOdds
	{
		public int nothingOdds;
		public int singleCollectableOdds;
		public int doubleCollectableOdds;
		public int tripleCollectableOdds;
		public int jumpSingleOdds;
		public int jumpTripleOdds;
		public int jumpTribleOverRedOdds;
	} //end ColOdds
	
	/// <summary>
	/// Result of WhatShouldISpawn, which starts from Nothing, so a roll that falls in no band also
	/// gives Nothing.
	/// </summary>
	public enum ThingToSpawn
	{
		Nothing, 
		Turret, 
		FlyingTurret, 
		Wall
	} //end ThingToSpawn
	
	/// <summary>
	/// Static slots shared by every caller. Each stays null until its setter runs, and a later
	/// setter call replaces the earlier reference.
	/// </summary>
	private static Scene SCENE;
	private static Player PLAYER;
	private static MainUI MAINUI;
	
	/// <summary>
	/// Public flags that other code reads and writes directly. Both start false.
	/// </summary>
	public static bool MUTEMUSIC;
	public static bool MUTESFX;
	/// <summary>
	/// Colours handed out by GetBeamColor: green when the beam is on, red when it is off.
	/// </summary>
	private static Color BEAMON = Color.green;
	private static Color BEAMOFF = Color.red;
	
	public static bool DRAW3D = true;
	
	/// <summary>
	/// Percentage weights for one difficulty's enemy roll. From difficulty 2 up, WhatShouldISpawn
	/// builds its bands from the turret, wall and flying turret weights. At difficulty 1 it reads
	/// only nothingOdds.
	/// </summary>
	[System.Serializable]
	private class NMEOdds
	{
		public int nothingOdds;
		public int turretOdds;
		public int flyingTurretOdds;
		public int wallOdds;
	} //end NMEOdds
	
	/// <summary>
	/// Result of WhatCollectable, which starts at nothing, so a roll outside every band also yields
	/// nothing.
	/// </summary>
	public enum CollectableToSpawn
	{
		nothing, 
		singleCollectable, 
		doubleCollectable,  
		tripleCollectable, 
		jumpSingle, 
		jumpTriple,
		jumpTribleOverRed
	} //end CollectableToSpawn

	/// <summary>
	/// One table per difficulty, each held in its own field rather than in an array. All of them
	/// are null until OddsInit runs.
	/// </summary>
	private static NMEOdds NMEODDSDIFF1;
	private static NMEOdds NMEODDSDIFF2;
	private static NMEOdds NMEODDSDIFF3;
	private static NMEOdds NMEODDSDIFF4;
	private static NMEOdds NMEODDSDIFF5;
	private static ColOdds COLODDSDIFF1;
	private static ColOdds COLODDSDIFF2;
	private static ColOdds COLODDSDIFF3;
	private static ColOdds COLODDSDIFF4;
	private static ColOdds COLODDSDIFF5;
	
	/// <summary>
	/// Builds all ten tables from new objects, so calling it again resets any changes made to them
	/// in the meantime. In each table the enemy weights sum to 100 and the collectable weights do
	/// too. jumpTribleOverRedOdds is not assigned here and keeps its default of 0.
	/// </summary>
	public static void OddsInit()
	{
		NMEODDSDIFF1 = new NMEOdds();
		NMEODDSDIFF2 = new NMEOdds();
		NMEODDSDIFF3 = new NMEOdds();
		NMEODDSDIFF4 = new NMEOdds();
		NMEODDSDIFF5 = new NMEOdds();
		
		NMEODDSDIFF1.nothingOdds = 90;
		NMEODDSDIFF1.turretOdds = 0;
		NMEODDSDIFF1.flyingTurretOdds = 0;
		NMEODDSDIFF1.wallOdds = 10;
		
		NMEODDSDIFF2.nothingOdds = 45;
		NMEODDSDIFF2.turretOdds = 25;
		NMEODDSDIFF2.flyingTurretOdds = 5;
		NMEODDSDIFF2.wallOdds = 25;
		
		NMEODDSDIFF3.nothingOdds = 40;
		NMEODDSDIFF3.turretOdds = 25;
		NMEODDSDIFF3.flyingTurretOdds = 5;
		NMEODDSDIFF3.wallOdds = 30;
		
		NMEODDSDIFF4.nothingOdds = 30;
		NMEODDSDIFF4.turretOdds = 20;
		NMEODDSDIFF4.flyingTurretOdds = 10;
		NMEODDSDIFF4.wallOdds = 40;
		
		NMEODDSDIFF5.nothingOdds = 25;
		NMEODDSDIFF5.turretOdds = 20;
		NMEODDSDIFF5.flyingTurretOdds = 10;
		NMEODDSDIFF5.wallOdds = 45;
		
		COLODDSDIFF1 = new ColOdds();
		COLODDSDIFF2 = new ColOdds();
		COLODDSDIFF3 = new ColOdds();
		COLODDSDIFF4 = new ColOdds();
		COLODDSDIFF5 = new ColOdds();
		
		// Difficulty 2 below gives nothing a weight of 75 against 65 here, so collectables are
		// rarer at level 2 than at level 1 before they rise again at level 3.
		COLODDSDIFF1.nothingOdds = 65;
		COLODDSDIFF1.singleCollectableOdds = 15;
		COLODDSDIFF1.doubleCollectableOdds = 10;
		COLODDSDIFF1.tripleCollectableOdds = 5;
		COLODDSDIFF1.jumpSingleOdds = 3;
		COLODDSDIFF1.jumpTripleOdds = 2;
		
		COLODDSDIFF2.nothingOdds = 75;
		COLODDSDIFF2.singleCollectableOdds = 10;
		COLODDSDIFF2.doubleCollectableOdds = 5;
		COLODDSDIFF2.tripleCollectableOdds = 5;
		COLODDSDIFF2.jumpSingleOdds = 3;
		COLODDSDIFF2.jumpTripleOdds = 2;
		
		COLODDSDIFF3.nothingOdds = 60;
		COLODDSDIFF3.singleCollectableOdds = 20;
		COLODDSDIFF3.doubleCollectableOdds = 10;
		COLODDSDIFF3.tripleCollectableOdds = 5;
		COLODDSDIFF3.jumpSingleOdds = 3;
		COLODDSDIFF3.jumpTripleOdds = 2;
	
		COLODDSDIFF4.nothingOdds = 60;
		COLODDSDIFF4.singleCollectableOdds = 20;
		COLODDSDIFF4.doubleCollectableOdds = 10;
		COLODDSDIFF4.tripleCollectableOdds = 5;
		COLODDSDIFF4.jumpSingleOdds = 3;
		COLODDSDIFF4.jumpTripleOdds = 2;
		
		COLODDSDIFF5.nothingOdds = 45;
		COLODDSDIFF5.singleCollectableOdds = 25;
		COLODDSDIFF5.doubleCollectableOdds = 15;
		COLODDSDIFF5.tripleCollectableOdds = 10;
		COLODDSDIFF5.jumpSingleOdds = 3;
		COLODDSDIFF5.jumpTripleOdds = 2;
	} //end OddsInit
	
	/// <summary>
	/// Rolls an integer from 1 to 99, since the int overload of Random.Range excludes its maximum.
	/// It then tests cumulative bands in the order single, nothing, double, triple, jump single,
	/// jump triple; each band runs from just above the previous total up to that total plus the
	/// band's weight. The five branches are the same except for the table they read.
	/// </summary>
	public static CollectableToSpawn WhatCollectable()
	{
		CollectableToSpawn col = CollectableToSpawn.nothing;
		
		if(DIFFICULTY == 1)
		{
			// Difficulty 1 bands are single 1 to 15, nothing 16 to 80, double 81 to 90, triple 91
			// to 95, jump single 96 to 98 and jump triple from 99. A roll of 85 is above 80 and at
			// most 90, so only the double test matches and col becomes doubleCollectable.
			int theColOdds = Random.Range(1, 100);
		    
		    if(theColOdds <= COLODDSDIFF1.singleCollectableOdds)
				col = CollectableToSpawn.singleCollectable;
		
		    if(theColOdds <= COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds && theColOdds > COLODDSDIFF1.singleCollectableOdds)
				col = CollectableToSpawn.nothing;
			
		    if(theColOdds <= COLODDSDIFF1.doubleCollectableOdds+COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds && theColOdds > COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds)
				col= CollectableToSpawn.doubleCollectable;
		
		    if(theColOdds <= COLODDSDIFF1.tripleCollectableOdds+COLODDSDIFF1.doubleCollectableOdds+COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds && theColOdds >COLODDSDIFF1.doubleCollectableOdds+COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds)
				col = CollectableToSpawn.tripleCollectable;
		
		    if(theColOdds <= COLODDSDIFF1.jumpSingleOdds+COLODDSDIFF1.tripleCollectableOdds+COLODDSDIFF1.doubleCollectableOdds+COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds && theColOdds >COLODDSDIFF1.tripleCollectableOdds+COLODDSDIFF1.doubleCollectableOdds+COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds)
				col = CollectableToSpawn.jumpSingle;
		
		    if(theColOdds <= COLODDSDIFF1.jumpTripleOdds+COLODDSDIFF1.jumpSingleOdds+COLODDSDIFF1.tripleCollectableOdds+COLODDSDIFF1.doubleCollectableOdds+COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds && theColOdds >COLODDSDIFF1.jumpSingleOdds+COLODDSDIFF1.tripleCollectableOdds+COLODDSDIFF1.doubleCollectableOdds+COLODDSDIFF1.nothingOdds+COLODDSDIFF1.singleCollectableOdds)
				col = CollectableToSpawn.jumpTriple;
		} //end if DIFF == 1
			
		if(DIFFICULTY == 2)
		{
			// With difficulty 2 weights the bands are single 1 to 10, nothing 11 to 85, double 86
			// to 90, triple 91 to 95, jump single 96 to 98 and jump triple from 99.
			int theColOdds = Random.Range(1, 100);
			
		    if(theColOdds <= COLODDSDIFF2.singleCollectableOdds)
				col = CollectableToSpawn.singleCollectable;

		    if(theColOdds <= COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds && theColOdds > COLODDSDIFF2.singleCollectableOdds)
				col = CollectableToSpawn.nothing;

		    if(theColOdds <= COLODDSDIFF2.doubleCollectableOdds+COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds && theColOdds > COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds)
				col = CollectableToSpawn.doubleCollectable;

		    if(theColOdds <= COLODDSDIFF2.tripleCollectableOdds+COLODDSDIFF2.doubleCollectableOdds+COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds && theColOdds > COLODDSDIFF2.doubleCollectableOdds+COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds)
				col = CollectableToSpawn.tripleCollectable;

		    if(theColOdds <= COLODDSDIFF2.jumpSingleOdds+COLODDSDIFF2.tripleCollectableOdds+COLODDSDIFF2.doubleCollectableOdds+COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds && theColOdds > COLODDSDIFF2.tripleCollectableOdds+COLODDSDIFF2.doubleCollectableOdds+COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds)
				col = CollectableToSpawn.jumpSingle;

		    if(theColOdds <= COLODDSDIFF2.jumpTripleOdds+COLODDSDIFF2.jumpSingleOdds+COLODDSDIFF2.tripleCollectableOdds+COLODDSDIFF2.doubleCollectableOdds+COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds && theColOdds >COLODDSDIFF2.jumpSingleOdds+COLODDSDIFF2.tripleCollectableOdds+COLODDSDIFF2.doubleCollectableOdds+COLODDSDIFF2.nothingOdds+COLODDSDIFF2.singleCollectableOdds)
				col = CollectableToSpawn.jumpTriple;
		} //end if DIFF == 2
			
		if(DIFFICULTY == 3)
		{
			// Difficulty 3 bands, which difficulty 4 shares, are single 1 to 20, nothing 21 to 80,
			// double 81 to 90, triple 91 to 95, jump single 96 to 98 and jump triple from 99.
			int theColOdds = Random.Range(1, 100);
			
		    if(theColOdds <= COLODDSDIFF3.singleCollectableOdds)
				col = CollectableToSpawn.singleCollectable;

		    if(theColOdds <= COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds && theColOdds > COLODDSDIFF3.singleCollectableOdds)
				col = CollectableToSpawn.nothing;

		    if(theColOdds <= COLODDSDIFF3.doubleCollectableOdds+COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds && theColOdds > COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds)
				col = CollectableToSpawn.doubleCollectable;

		    if(theColOdds <= COLODDSDIFF3.tripleCollectableOdds+COLODDSDIFF3.doubleCollectableOdds+COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds && theColOdds > COLODDSDIFF3.doubleCollectableOdds+COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds)
				col = CollectableToSpawn.tripleCollectable;

		    if(theColOdds <= COLODDSDIFF3.jumpSingleOdds+COLODDSDIFF3.tripleCollectableOdds+COLODDSDIFF3.doubleCollectableOdds+COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds && theColOdds > COLODDSDIFF3.tripleCollectableOdds+COLODDSDIFF3.doubleCollectableOdds+COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds)
				col = CollectableToSpawn.jumpSingle;

		    if(theColOdds <= COLODDSDIFF3.jumpTripleOdds+COLODDSDIFF3.jumpSingleOdds+COLODDSDIFF3.tripleCollectableOdds+COLODDSDIFF3.doubleCollectableOdds+COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds && theColOdds >COLODDSDIFF3.jumpSingleOdds+COLODDSDIFF3.tripleCollectableOdds+COLODDSDIFF3.doubleCollectableOdds+COLODDSDIFF3.nothingOdds+COLODDSDIFF3.singleCollectableOdds)
				col = CollectableToSpawn.jumpTriple;
		} //end if DIFF == 3
			
		if(DIFFICULTY == 4)
		{
			int theColOdds = Random.Range(1, 100);
			
		    if(theColOdds <= COLODDSDIFF4.singleCollectableOdds)
				col = CollectableToSpawn.singleCollectable;

		    if(theColOdds <= COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds && theColOdds > COLODDSDIFF4.singleCollectableOdds)
				col = CollectableToSpawn.nothing;

		    if(theColOdds <= COLODDSDIFF4.doubleCollectableOdds+COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds && theColOdds > COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds)
				col = CollectableToSpawn.doubleCollectable;

		    if(theColOdds <= COLODDSDIFF4.tripleCollectableOdds+COLODDSDIFF4.doubleCollectableOdds+COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds && theColOdds > COLODDSDIFF4.doubleCollectableOdds+COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds)
				col = CollectableToSpawn.tripleCollectable;

		    if(theColOdds <= COLODDSDIFF4.jumpSingleOdds+COLODDSDIFF4.tripleCollectableOdds+COLODDSDIFF4.doubleCollectableOdds+COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds && theColOdds > COLODDSDIFF4.tripleCollectableOdds+COLODDSDIFF4.doubleCollectableOdds+COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds)
				col = CollectableToSpawn.jumpSingle;

		    if(theColOdds <= COLODDSDIFF4.jumpTripleOdds+COLODDSDIFF4.jumpSingleOdds+COLODDSDIFF4.tripleCollectableOdds+COLODDSDIFF4.doubleCollectableOdds+COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds && theColOdds >COLODDSDIFF4.jumpSingleOdds+COLODDSDIFF4.tripleCollectableOdds+COLODDSDIFF4.doubleCollectableOdds+COLODDSDIFF4.nothingOdds+COLODDSDIFF4.singleCollectableOdds)
				col = CollectableToSpawn.jumpTriple;
		} //end if DIFF == 4
			
		if(DIFFICULTY == 5)
		{	
			// Difficulty 5 bands are single 1 to 25, nothing 26 to 70, double 71 to 85, triple 86
			// to 95, jump single 96 to 98 and jump triple from 99.
			int theColOdds = Random.Range(1, 100);
			
		    if(theColOdds <= COLODDSDIFF5.singleCollectableOdds)
				col = CollectableToSpawn.singleCollectable;

		    if(theColOdds <= COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds && theColOdds > COLODDSDIFF5.singleCollectableOdds)
				col = CollectableToSpawn.nothing;

		    if(theColOdds <= COLODDSDIFF5.doubleCollectableOdds+COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds && theColOdds > COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds)
				col = CollectableToSpawn.doubleCollectable;

		    if(theColOdds <= COLODDSDIFF5.tripleCollectableOdds+COLODDSDIFF5.doubleCollectableOdds+COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds && theColOdds > COLODDSDIFF5.doubleCollectableOdds+COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds)
				col = CollectableToSpawn.tripleCollectable;

		    if(theColOdds <= COLODDSDIFF5.jumpSingleOdds+COLODDSDIFF5.tripleCollectableOdds+COLODDSDIFF5.doubleCollectableOdds+COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds && theColOdds > COLODDSDIFF5.tripleCollectableOdds+COLODDSDIFF5.doubleCollectableOdds+COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds)
				col = CollectableToSpawn.jumpSingle;

		    if(theColOdds <= COLODDSDIFF5.jumpTripleOdds+COLODDSDIFF5.jumpSingleOdds+COLODDSDIFF5.tripleCollectableOdds+COLODDSDIFF5.doubleCollectableOdds+COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds && theColOdds >COLODDSDIFF5.jumpSingleOdds+COLODDSDIFF5.tripleCollectableOdds+COLODDSDIFF5.doubleCollectableOdds+COLODDSDIFF5.nothingOdds+COLODDSDIFF5.singleCollectableOdds)
				col = CollectableToSpawn.jumpTriple;
		} //end if DIFF == 5
		// A DIFFICULTY outside 1 to 5 would match no branch and return nothing. SetDifficulty's
		// clamp keeps the value inside that range.
		return(col);
	} //end WhatCollectable
	
	/// <summary>
	/// Returns false when no player is registered. Otherwise max starts at 10 and rises to 20 when
	/// the player's _hp is below 30. Random.Range(0, 99) gives 0 to 98, so with _hp at 25 the rolls
	/// 0 to 19 return true, 20 outcomes out of 99.
	/// </summary>
	public static bool RepairCollectable()
	{
		// The null test must come first because the next check reads _hp through the same getter.
		if(GetPlayer() == null)
			return(false);
		
		int max = 10;
		if(GetPlayer()._hp < 30) max += 10;
		
		int repairOdds = Random.Range(0, 99);
		if(repairOdds < max)
			return(true);
		
		return(false);
	}

	
	/// <summary>
	/// Fills a new Setups.BuildTunnelSections with minimum and maximum limits for gaps, length,
	/// skips, width and offset, then rolls 1 to 99 to choose the tunnel type. Higher levels shorten
	/// and narrow the sections, and gaps become possible from difficulty 4. A level outside 1 to 5
	/// returns the object with whatever values it was constructed with.
	/// </summary>
	public static Setups.BuildTunnelSections WhatTunnelShouldISpawn()
	{
		Setups.BuildTunnelSections buildTunnelSection = new Setups.BuildTunnelSections();
		
		if(DIFFICULTY == 1)
		{
			buildTunnelSection._gapsMax = 0;
			buildTunnelSection._gapsMin = 0;
			buildTunnelSection._lengthMax = 8;
			buildTunnelSection._lengthMin = 4;
			buildTunnelSection._skipforgapsMax = 0;
			buildTunnelSection._skipforgapsMin = 0;
			buildTunnelSection._widthMax = 4;
			buildTunnelSection._widthMin = 2;
			
			// Offset maxima are negative at difficulties 1 to 3 and reach 0 only at difficulties 4 and
			// 5.
			buildTunnelSection._offsetMax = -1;
			buildTunnelSection._offsetMin = -2;

			// Difficulty 1 type bands are counter-clockwise 1 to 45, clockwise 46 to 89 and split
			// 90 to 99.
			int theTunnelOdds = Random.Range(1, 100);
			       
			if(theTunnelOdds <= 45)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralCounterClockwise;

			if(theTunnelOdds > 45 && theTunnelOdds <= 89)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralClockWise;

			if(theTunnelOdds > 89)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralSplit;

			
		}
		
		if(DIFFICULTY == 2)
		{
			buildTunnelSection._gapsMax = 0;
			buildTunnelSection._gapsMin = 0;
			buildTunnelSection._lengthMax = 4;
			buildTunnelSection._lengthMin = 2;
			buildTunnelSection._skipforgapsMax = 0;
			buildTunnelSection._skipforgapsMin = 0;
			buildTunnelSection._widthMax = 3;
			buildTunnelSection._widthMin = 2;
			     
			buildTunnelSection._offsetMax = -1;
			buildTunnelSection._offsetMin = -1;

			// Difficulty 2 type bands are counter-clockwise 1 to 35, clockwise 36 to 79 and split
			// 80 to 99.
			int theTunnelOdds = Random.Range(1, 100);
			       
			if(theTunnelOdds <= 35)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralCounterClockwise;

			if(theTunnelOdds > 35 && theTunnelOdds <= 79)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralClockWise;

			if(theTunnelOdds > 79)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralSplit;
			
		}
		
		if(DIFFICULTY == 3)
		{
			buildTunnelSection._gapsMax = 0;
			buildTunnelSection._gapsMin = 0;
			buildTunnelSection._lengthMax = 4;
			buildTunnelSection._lengthMin = 2;
			buildTunnelSection._skipforgapsMax = 0;
			buildTunnelSection._skipforgapsMin = 0;
			buildTunnelSection._widthMax = 3;
			buildTunnelSection._widthMin = 2;
			     
			buildTunnelSection._offsetMax = -1;
			buildTunnelSection._offsetMin = -1;

			// Roughly even three-way choice: 1 to 33, 34 to 66 and 67 to 99.
			int theTunnelOdds = Random.Range(1, 100);
			     
			if(theTunnelOdds <= 33)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralCounterClockwise;

			if(theTunnelOdds > 33 && theTunnelOdds <= 66)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralClockWise;

			if(theTunnelOdds > 66)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralSplit;
			
		}
		
		if(DIFFICULTY == 4)
		{
			buildTunnelSection._gapsMax = 1;
			buildTunnelSection._gapsMin = 0;
			buildTunnelSection._lengthMax = 2;
			buildTunnelSection._lengthMin = 2;
			buildTunnelSection._skipforgapsMax = 1;
			buildTunnelSection._skipforgapsMin = 0;
			buildTunnelSection._widthMax = 2;
			buildTunnelSection._widthMin = 1;
			     
			buildTunnelSection._offsetMax = 0;
			buildTunnelSection._offsetMin = -1;

			int theTunnelOdds = Random.Range(1, 100);
			     
			// Each type choice at this level also writes a message to the Unity console through
			// MonoBehaviour.print.
			if(theTunnelOdds <= 33)
			{
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralCounterClockwise;
				print("Trying to build a counter clockwise tunner");
			}

			if(theTunnelOdds > 33 && theTunnelOdds <= 66)
			{
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralClockWise;
				print("Trying to build a clockwise tunner");
			}

			if(theTunnelOdds > 66)
			{
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralSplit;
				print("Trying to build a counter clockwise tunner");
			}
			
		}
		
		// Difficulty 5 is the only level that can produce TunnelType.Random. Its bands are
		// counter-clockwise 1 to 20, clockwise 21 to 60, split 61 to 80 and Random 81 to 99. Width
		// is fixed at 1 and at least one gap is required.
		if(DIFFICULTY == 5)
		{
			buildTunnelSection._gapsMax = 2;
			buildTunnelSection._gapsMin = 1;
			buildTunnelSection._lengthMax = 2;
			buildTunnelSection._lengthMin = 1;
			buildTunnelSection._skipforgapsMax = 2;
			buildTunnelSection._skipforgapsMin = 1;
			buildTunnelSection._widthMax = 1;
			buildTunnelSection._widthMin = 1;
			     
			buildTunnelSection._offsetMax = 0;
			buildTunnelSection._offsetMin = -1;
			
			int theTunnelOdds = Random.Range(1, 100);
			       
			if(theTunnelOdds <= 20)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralCounterClockwise;

			if(theTunnelOdds > 20 && theTunnelOdds <= 60)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralClockWise;

			if(theTunnelOdds > 60 && theTunnelOdds <= 80)
				buildTunnelSection.tunnelType = Setups.TunnelType.SpiralSplit;

			if(theTunnelOdds > 80)
				buildTunnelSection.tunnelType = Setups.TunnelType.Random;
			
		}
		return(buildTunnelSection);
	}
	
	/// <summary>
	/// Rolls 1 to 99 and picks an enemy from cumulative bands in the order turret, wall, flying
	/// turret, with any roll above those bands giving Nothing. The set of bands tested differs by
	/// level, so check the matching branch before changing a table.
	/// </summary>
	public static ThingToSpawn WhatShouldISpawn()
	{
		ThingToSpawn spawn = ThingToSpawn.Nothing;
		
		if(DIFFICULTY == 1)
		{
		    // Difficulty 1 uses only nothingOdds: rolls 1 to 90 give Nothing and 91 to 99 give
		    // Wall.
		    int theNMEOdds = Random.Range(1, 100);
		    
		    if(theNMEOdds <= NMEODDSDIFF1.nothingOdds)
				spawn = ThingToSpawn.Nothing;
		    else
				spawn = ThingToSpawn.Wall;
		} //end if DIFF == 1
		
		if(DIFFICULTY == 2)
		{
		    // Difficulty 2 tests only the turret and wall bands: turret 1 to 25, wall 26 to 50,
		    // Nothing 51 to 99. FlyingTurret is not returned at this level.
		    int theNMEOdds = Random.Range(1, 100);
		
		    if(theNMEOdds <= NMEODDSDIFF2.turretOdds)
				spawn = ThingToSpawn.Turret;
		
		    if(theNMEOdds > NMEODDSDIFF2.turretOdds && theNMEOdds <= NMEODDSDIFF2.turretOdds+NMEODDSDIFF2.wallOdds)
				spawn = ThingToSpawn.Wall;

		    if(theNMEOdds > NMEODDSDIFF2.turretOdds+NMEODDSDIFF2.wallOdds)
				spawn = ThingToSpawn.Nothing;

		} //end if DIFF == 2
		
		if(DIFFICULTY == 3)
		{
		    // Difficulty 3 bands are turret 1 to 25, wall 26 to 55, flying turret 56 to 60 and
		    // Nothing 61 to 99. A roll of 58 passes only the third test.
		    int theNMEOdds = Random.Range(1, 100);
		
		    if(theNMEOdds <= NMEODDSDIFF3.turretOdds)
				spawn = ThingToSpawn.Turret;
		
		    if(theNMEOdds > NMEODDSDIFF3.turretOdds && theNMEOdds <= NMEODDSDIFF3.turretOdds+NMEODDSDIFF3.wallOdds)
				spawn = ThingToSpawn.Wall;

		    if(theNMEOdds > NMEODDSDIFF3.turretOdds+NMEODDSDIFF3.wallOdds && theNMEOdds <= NMEODDSDIFF3.turretOdds+NMEODDSDIFF3.wallOdds+NMEODDSDIFF3.flyingTurretOdds)
				spawn = ThingToSpawn.FlyingTurret;

		    if(theNMEOdds > NMEODDSDIFF3.turretOdds+NMEODDSDIFF3.wallOdds+NMEODDSDIFF3.flyingTurretOdds)
				spawn = ThingToSpawn.Nothing;
		
		} //end if DIFF == 3
		
		if(DIFFICULTY == 4)
		{
		    // Difficulty 4 bands are turret 1 to 20, wall 21 to 60, flying turret 61 to 70 and
		    // Nothing 71 to 99.
		    int theNMEOdds = Random.Range(1, 100);
			
		    if(theNMEOdds <= NMEODDSDIFF4.turretOdds)
				spawn = ThingToSpawn.Turret;

		    if(theNMEOdds > NMEODDSDIFF4.turretOdds && theNMEOdds <= NMEODDSDIFF4.turretOdds+NMEODDSDIFF4.wallOdds)
				spawn = ThingToSpawn.Wall;

		    if(theNMEOdds > NMEODDSDIFF4.turretOdds+NMEODDSDIFF4.wallOdds && theNMEOdds <= NMEODDSDIFF4.turretOdds+NMEODDSDIFF4.wallOdds+NMEODDSDIFF4.flyingTurretOdds)
				spawn = ThingToSpawn.FlyingTurret;

		    if(theNMEOdds > NMEODDSDIFF4.turretOdds+NMEODDSDIFF4.wallOdds+NMEODDSDIFF4.flyingTurretOdds)
				spawn = ThingToSpawn.Nothing;

		} //end if DIFF == 4
		
		if(DIFFICULTY == 5)
		{
		    // Difficulty 5 bands are turret 1 to 20, wall 21 to 65, flying turret 66 to 75 and
		    // Nothing 76 to 99.
		    int theNMEOdds = Random.Range(1, 100);
		
		    if(theNMEOdds <= NMEODDSDIFF5.turretOdds)
				spawn = ThingToSpawn.Turret;

		    if(theNMEOdds > NMEODDSDIFF5.turretOdds && theNMEOdds <= NMEODDSDIFF5.turretOdds+NMEODDSDIFF5.wallOdds)
				spawn = ThingToSpawn.Wall;

		    if(theNMEOdds > NMEODDSDIFF5.turretOdds+NMEODDSDIFF5.wallOdds && theNMEOdds <= NMEODDSDIFF5.turretOdds+NMEODDSDIFF5.wallOdds+NMEODDSDIFF5.flyingTurretOdds)
				spawn = ThingToSpawn.FlyingTurret;

		    if(theNMEOdds > NMEODDSDIFF5.turretOdds+NMEODDSDIFF5.wallOdds+NMEODDSDIFF5.flyingTurretOdds)
				spawn = ThingToSpawn.Nothing;
		} //end if DIFF == 5
		return(spawn);
	} //end WhatShouldISpawn
	
	/// <summary>
	/// Current level, starting at 1. Every per-level branch in this class assumes it lies between 1
	/// and 5, which SetDifficulty enforces.
	/// </summary>
	private static int DIFFICULTY = 1;
	/// <summary>
	/// Distance thresholds for levels 2 to 5, with defaults of 2500, 5000, 7500 and 12500. This
	/// class only stores them and never compares anything against them.
	/// </summary>
	[System.Serializable]
	public class DifficultyDistances
	{
		public float dif2Distance = 2500;
		public float dif3Distance = 5000;
		public float dif4Distance = 7500;
		public float dif5Distance = 12500;
	}
	
	/// <summary>
	/// One shared instance, so a caller that changes its fields changes them for every other
	/// reader.
	/// </summary>
	public static DifficultyDistances DIFFDISTANCE = new DifficultyDistances();
	
	
	
	
	

	public static Scene GetScene()
	{
		return SCENE;
	}

	public static void SetScene(Scene scene)
	{
		SCENE = scene;
	}
	
	public static Player GetPlayer()
	{
		return PLAYER;
	}
	
	public static void SetPlayer(Player player)
	{
		PLAYER = player;
	}
	
	public static Color GetBeamColor(bool beamOn)
	{
		if(beamOn)
			return BEAMON;
		else
			return BEAMOFF;
	}	
	
	public static int GetDifficulty() 
	{
		return DIFFICULTY;
	}

	/// <summary>
	/// Stores the value and then clamps it, so SetDifficulty(0) leaves 1 and SetDifficulty(9)
	/// leaves 5. No table is rebuilt, because the spawn methods read DIFFICULTY on every call.
	/// </summary>
	public static void SetDifficulty(int newdiff)
	{
		DIFFICULTY = newdiff;
		
		if(DIFFICULTY < 1)
			DIFFICULTY = 1;
		if(DIFFICULTY > 5)
			DIFFICULTY = 5;
	}
	
	/// <summary>
	/// Works like the scene and player slots: it is null until set, and a later call replaces the
	/// earlier reference.
	/// </summary>
	public static void SetMainUI(MainUI mui)
	{
		MAINUI = mui;
	}
	
	public static MainUI GetMainUI()
	{
		return MAINUI;
	}
}
