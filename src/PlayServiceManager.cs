/*
 * Connects the game to Google Play Games on Android and Game Center on iOS for leaderboards and
 * achievements. When the component starts, Init fills static descriptor objects that pair each
 * leaderboard or achievement with a Google Play name (_name) and a Game Center identifier (_id).
 * If the device has network, it then connects or authenticates and subscribes to player events,
 * which OnDestroy unsubscribes. Static methods send unlocks, scores and leaderboard views to the
 * running platform, using _name on Android and _id on iOS, and do nothing on other platforms.
 * Incremental helpers keep running totals in SaveGameManager keyed by _id.
 */
using UnityEngine;

public class PlayServiceManager : MonoBehaviour { 

    /// <summary>
    /// Display name of the signed-in player on either platform: OnAuth sets it on iOS and
    /// OnPlayerInfoLoaded sets it on Android. It stays null until one of them succeeds.
    /// </summary>
    public static string GAMECENTERNAME;

	/// <summary>
	/// Android status text. The callbacks set it to the player name, "Player disconnected" or an
	/// error message. Nothing in this class reads it.
	/// </summary>
	private string playerLabel = string.Empty;		
	public static string LEADERBOARD_ID = string.Empty; 
	public static string LEADERBOARD_NAME = string.Empty;	

	/// <summary>
	/// Each leaderboard has a pair of strings. The ID goes to Game Center and keys the saved
	/// totals; the name goes to Google Play. Init copies both into the descriptor objects below.
	/// </summary>
	private static string LEADERBOARD_ID_DISTANCE 				= "YOUR_LEADERBOARD_ID_DISTANCE";
	private static string LEADERBOARD_NAME_DISTANCE 			= "leaderboard_distance";
	
	private static string LEADERBOARD_ID_GAMESPLAYED 			= "YOUR_LEADERBOARD_ID_GAMESPLAYED";
	private static string LEADERBOARD_NAME_GAMESPLAYED 			= "leaderboard_gamesplayed";
	
	private static string LEADERBOARD_ID_TOTALDISTANCE 			= "YOUR_LEADERBOARD_ID_TOTALDISTANCE";
	private static string LEADERBOARD_NAME_TOTALDISTANCE 		= "leaderboard_totaldistance";	
	
	private static string LEADERBOARD_ID_FUELCOLLECTED 			= "YOUR_LEADERBOARD_ID_FUELCOLLECTED";
	private static string LEADERBOARD_NAME_FUELCOLLECTED 		= "leaderboard_fuelcollected";	
	
	private static string LEADERBOARD_ID_AIRTIME 				= "YOUR_LEADERBOARD_ID_AIRTIME";
	private static string LEADERBOARD_NAME_AIRTIME 				= "leaderboard_airtime";
	
	private static string LEADERBOARD_ID_TURRETS 				= "YOUR_LEADERBOARD_ID_TURRETS";
	private static string LEADERBOARD_NAME_TURRETS 				= "leaderboard_turrets";
	
	// lead boards =================================================================
	[System.Serializable]
    public class PlayerServiceLeaderBoards
    {
        /// <summary>
        /// _id is sent to Game Center and used as the SaveGameManager key, and _name is sent to
        /// Google Play. _showName is used only in log messages here.
        /// </summary>
        public string _id;
        public string _name;
        public string _showName;
    }	

	/// <summary>
	/// Shared descriptors that callers pass to the static methods. They are null until Start has
	/// run Init, so calling those methods earlier dereferences null.
	/// </summary>
	public static PlayerServiceLeaderBoards DISTANCE;
	public static PlayerServiceLeaderBoards GAMESPLAYED;
	public static PlayerServiceLeaderBoards TOTALDISTANCE;
	public static PlayerServiceLeaderBoards FUELCOLLECTED;
	public static PlayerServiceLeaderBoards AIRTIME;
	public static PlayerServiceLeaderBoards TURRETS;
	
	// achievements
	[System.Serializable]
    public class PlayerServiceAchievments
    {
        /// <summary>
        /// _id is sent to Game Center and keys the saved progress count; _name is sent to Google
        /// Play. There is no display name.
        /// </summary>
        public string _id;
        public string _name;
    }

	/// <summary>
	/// Adding an achievement means declaring a field here, filling it in Init and registering its
	/// _id in the iOS block of Start.
	/// </summary>
	public static PlayerServiceAchievments ACH_INSTRUCTIONS;
	public static PlayerServiceAchievments ACH_FILLERUP;
	public static PlayerServiceAchievments ACH_DONTUNPLUG;
	public static PlayerServiceAchievments ACH_FUELREALLY;
	public static PlayerServiceAchievments ACH_GASGUZZLER;
	public static PlayerServiceAchievments ACH_IMADEIT;
	public static PlayerServiceAchievments ACH_UNDERPRESSURE;
	public static PlayerServiceAchievments ACH_GOODSTART;
	public static PlayerServiceAchievments ACH_KEEPITUP;
	public static PlayerServiceAchievments ACH_FINGERSTIRED;
	public static PlayerServiceAchievments ACH_GOOUTSIDE;
	public static PlayerServiceAchievments ACH_NOTBAD;
	public static PlayerServiceAchievments ACH_IMPOSSIBLE;
	public static PlayerServiceAchievments ACH_TURRETS;
	public static PlayerServiceAchievments ACH_INHOVER;
	public static PlayerServiceAchievments ACH_PEWPEWPEW;
	public static PlayerServiceAchievments ACH_INTHESKY;
	public static PlayerServiceAchievments ACH_HANGTIME;
	public static PlayerServiceAchievments ACH_NOPROBLEM;
	public static PlayerServiceAchievments ACH_INTERSTITIAL;
	public static PlayerServiceAchievments ACH_MRFIXIT;
	public static PlayerServiceAchievments ACH_PARTICIPATION;
	public static PlayerServiceAchievments ACH_YOUCAMEBACK;
	public static PlayerServiceAchievments ACH_TRYING;
	public static PlayerServiceAchievments ACH_MAVRICK;
	
	//========================================================
	public static int CONNECTIONTRYS = 0;

	/// <summary>
	/// Unity calls Start once before the first frame. All platform setup happens here, not in
	/// Awake.
	/// </summary>
	void Start()
	{
		// Init runs before the reachability check, so the descriptors exist even offline and later
		// static calls find non-null objects.
		Init ();
		// With no network the method returns before connecting or subscribing. Nothing in this
		// class tries again, so the services stay unconnected for the life of this component.
		if (Application.internetReachability  == NetworkReachability.NotReachable) {
			return;
		}
		
		//if it is Android
		if (Application.platform == RuntimePlatform.Android) {
			// The listeners are added before connect() is called, so the connection and
			// player-loaded events reach the handlers below.
			GooglePlayConnection.instance.start (LogLevel.INFO);
			GooglePlayConnection.instance.addEventListener ("player_connected", OnPlayerConnected);
			GooglePlayConnection.instance.addEventListener ("player_disconnected", OnPlayerDisconnected);
			GooglePlayManager.instance.addEventListener ("player_loaded", OnPlayerInfoLoaded);
			// When a connection already exists, OnPlayerConnected is called directly to load the
			// player instead of waiting for an event.
			if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				OnPlayerConnected ();	
			} else {
				GooglePlayConnection.instance.connect ();
			}
		}
		
		//if it is iOS
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			IOSNative.instance.Init ();
			
			// Game Center is initialised first. Then all 25 achievement IDs are registered, one
			// for each ACH_ field.
			GameCenterManager.init();
			GameCenterManager.registerAchievement(ACH_INSTRUCTIONS._id);
			GameCenterManager.registerAchievement(ACH_FILLERUP._id);
			GameCenterManager.registerAchievement(ACH_DONTUNPLUG._id);
			GameCenterManager.registerAchievement(ACH_FUELREALLY._id);
			GameCenterManager.registerAchievement(ACH_GASGUZZLER._id);
			GameCenterManager.registerAchievement(ACH_IMADEIT._id);

			GameCenterManager.registerAchievement(ACH_UNDERPRESSURE._id);
			GameCenterManager.registerAchievement(ACH_GOODSTART._id);
			GameCenterManager.registerAchievement(ACH_KEEPITUP._id);
			GameCenterManager.registerAchievement(ACH_FINGERSTIRED._id);
			GameCenterManager.registerAchievement(ACH_GOOUTSIDE._id);
			GameCenterManager.registerAchievement(ACH_NOTBAD._id);

			GameCenterManager.registerAchievement(ACH_IMPOSSIBLE._id);
			GameCenterManager.registerAchievement(ACH_TURRETS._id);
			GameCenterManager.registerAchievement(ACH_INHOVER._id);
			GameCenterManager.registerAchievement(ACH_PEWPEWPEW._id);
			GameCenterManager.registerAchievement(ACH_INTHESKY._id);
			GameCenterManager.registerAchievement(ACH_HANGTIME._id);

			GameCenterManager.registerAchievement(ACH_NOPROBLEM._id);
			GameCenterManager.registerAchievement(ACH_INTERSTITIAL._id);
			GameCenterManager.registerAchievement(ACH_MRFIXIT._id);
			GameCenterManager.registerAchievement(ACH_PARTICIPATION._id);
			GameCenterManager.registerAchievement(ACH_YOUCAMEBACK._id);
			GameCenterManager.registerAchievement(ACH_TRYING._id);
			GameCenterManager.registerAchievement(ACH_MAVRICK._id);
			
			// The authentication result comes back through these two events. OnAuth stores the
			// player name; OnAuthFailed only shows a message.
			GameCenterManager.dispatcher.addEventListener("game_center_player_authenticated", OnAuth);
			GameCenterManager.dispatcher.addEventListener("game_center_player_authentification_failed", OnAuthFailed);
			
		}
	}

	/// <summary>
	/// Creates new descriptor objects on every call, replacing any left in the static fields by an
	/// earlier instance.
	/// </summary>
	private void Init()
	{
		DISTANCE 		= new PlayerServiceLeaderBoards();
		GAMESPLAYED		= new PlayerServiceLeaderBoards();
		TOTALDISTANCE 	= new PlayerServiceLeaderBoards();
		FUELCOLLECTED 	= new PlayerServiceLeaderBoards();
		AIRTIME 		= new PlayerServiceLeaderBoards();
		TURRETS 		= new PlayerServiceLeaderBoards();

		DISTANCE._id 		= LEADERBOARD_ID_DISTANCE;
		DISTANCE._name 		= LEADERBOARD_NAME_DISTANCE;
		DISTANCE._showName 	= "Distance";

		GAMESPLAYED._id 	= LEADERBOARD_ID_GAMESPLAYED;
		GAMESPLAYED._name 	= LEADERBOARD_NAME_GAMESPLAYED;
		GAMESPLAYED._showName = "Games Played";

		TOTALDISTANCE._id 		= LEADERBOARD_ID_TOTALDISTANCE;
		TOTALDISTANCE._name 	= LEADERBOARD_NAME_TOTALDISTANCE;
		TOTALDISTANCE._showName = "Total Distance";

		FUELCOLLECTED._id 		= LEADERBOARD_ID_FUELCOLLECTED;
		FUELCOLLECTED._name 	= LEADERBOARD_NAME_FUELCOLLECTED;
		// The _showName strings are only used in log output in this class.
		FUELCOLLECTED._showName = "V Fuel Collected";

		AIRTIME._id 		= LEADERBOARD_ID_AIRTIME;
		AIRTIME._name 		= LEADERBOARD_NAME_AIRTIME;
		AIRTIME._showName 	= "Air Time";

		TURRETS._id 		= LEADERBOARD_ID_TURRETS;
		TURRETS._name 		= LEADERBOARD_NAME_TURRETS;
		TURRETS._showName 	= "Turrets Destroyed";


		
		// The achievement IDs and names are set as literals here rather than read from static
		// fields, as the leaderboards' are.
		ACH_INSTRUCTIONS 	= new PlayerServiceAchievments();
		ACH_FILLERUP = new PlayerServiceAchievments();
		ACH_DONTUNPLUG = new PlayerServiceAchievments();
		ACH_FUELREALLY = new PlayerServiceAchievments();
		ACH_GASGUZZLER = new PlayerServiceAchievments();
		ACH_IMADEIT = new PlayerServiceAchievments();
		ACH_UNDERPRESSURE = new PlayerServiceAchievments();
		ACH_GOODSTART = new PlayerServiceAchievments();
		ACH_KEEPITUP = new PlayerServiceAchievments();
		ACH_FINGERSTIRED = new PlayerServiceAchievments();
		ACH_GOOUTSIDE = new PlayerServiceAchievments();
		ACH_NOTBAD = new PlayerServiceAchievments();
		ACH_IMPOSSIBLE = new PlayerServiceAchievments();
		ACH_TURRETS = new PlayerServiceAchievments();
		ACH_INHOVER = new PlayerServiceAchievments();
		ACH_PEWPEWPEW = new PlayerServiceAchievments();
		ACH_INTHESKY = new PlayerServiceAchievments();
		ACH_HANGTIME = new PlayerServiceAchievments();
		ACH_NOPROBLEM = new PlayerServiceAchievments();
		ACH_INTERSTITIAL = new PlayerServiceAchievments();
		ACH_MRFIXIT = new PlayerServiceAchievments();
		ACH_PARTICIPATION = new PlayerServiceAchievments();
		ACH_YOUCAMEBACK = new PlayerServiceAchievments();
		ACH_TRYING = new PlayerServiceAchievments();
		ACH_MAVRICK = new PlayerServiceAchievments();


		ACH_INSTRUCTIONS._name		= "achievement_instructions";
		ACH_INSTRUCTIONS._id 		= "YOUR_ACHIEVEMENT_ID_INSTRUCTIONS";
													 
		ACH_FILLERUP._name					= "achievement_fillerup";
		ACH_FILLERUP._id 					= "YOUR_ACHIEVEMENT_ID_FILLERUP";
													 
		ACH_DONTUNPLUG._name				= "achievement_dontunplug";
		ACH_DONTUNPLUG._id 					= "YOUR_ACHIEVEMENT_ID_DONTUNPLUG";
													 
		ACH_FUELREALLY._name				= "achievement_fuelreally";
		ACH_FUELREALLY._id 					= "YOUR_ACHIEVEMENT_ID_FUELREALLY";
													 
		ACH_GASGUZZLER._name				= "achievement_gasguzzler";
		ACH_GASGUZZLER._id 					= "YOUR_ACHIEVEMENT_ID_GASGUZZLER";
													 
		ACH_IMADEIT._name					= "achievement_imadeit";
		ACH_IMADEIT._id 					= "YOUR_ACHIEVEMENT_ID_IMADEIT";
													 
		ACH_UNDERPRESSURE._name				= "achievement_underpressure";
		ACH_UNDERPRESSURE._id 				= "YOUR_ACHIEVEMENT_ID_UNDERPRESSURE";
													 
		ACH_GOODSTART._name					= "achievement_goodstart";
		ACH_GOODSTART._id 					= "YOUR_ACHIEVEMENT_ID_GOODSTART";
													 
		ACH_KEEPITUP._name					= "achievement_keepitup";
		ACH_KEEPITUP._id 					= "YOUR_ACHIEVEMENT_ID_KEEPITUP";
													 
		ACH_FINGERSTIRED._name				= "achievement_fingerstired";
		ACH_FINGERSTIRED._id 				= "YOUR_ACHIEVEMENT_ID_FINGERSTIRED";
													 
		ACH_GOOUTSIDE._name					= "achievement_gooutside";
		ACH_GOOUTSIDE._id 					= "YOUR_ACHIEVEMENT_ID_GOOUTSIDE";
													 
		ACH_NOTBAD._name					= "achievement_notbad";
		ACH_NOTBAD._id 						= "YOUR_ACHIEVEMENT_ID_NOTBAD";
													 
		ACH_IMPOSSIBLE._name				= "achievement_impossible";
		ACH_IMPOSSIBLE._id 					= "YOUR_ACHIEVEMENT_ID_IMPOSSIBLE";
													 
		ACH_TURRETS._name					= "achievement_turrets";
		ACH_TURRETS._id 					= "YOUR_ACHIEVEMENT_ID_TURRETS";
													 
		ACH_INHOVER._name					= "achievement_inhover";
		ACH_INHOVER._id 					= "YOUR_ACHIEVEMENT_ID_INHOVER";
													 
		ACH_PEWPEWPEW._name					= "achievement_pewpewpew";
		ACH_PEWPEWPEW._id 					= "YOUR_ACHIEVEMENT_ID_PEWPEWPEW";
													 
		ACH_INTHESKY._name					= "achievement_inthesky";
		ACH_INTHESKY._id 					= "YOUR_ACHIEVEMENT_ID_INTHESKY";
													 
		ACH_HANGTIME._name					= "achievement_hangtime";
		ACH_HANGTIME._id 					= "YOUR_ACHIEVEMENT_ID_HANGTIME";
													 
		ACH_NOPROBLEM._name					= "achievement_noproblem";
		ACH_NOPROBLEM._id 					= "YOUR_ACHIEVEMENT_ID_NOPROBLEM";
													 
		ACH_INTERSTITIAL._name				= "achievement_interstitial";
		ACH_INTERSTITIAL._id 				= "YOUR_ACHIEVEMENT_ID_INTERSTITIAL";
													 
		ACH_MRFIXIT._name					= "achievement_mrfixit";
		ACH_MRFIXIT._id 					= "YOUR_ACHIEVEMENT_ID_MRFIXIT";
													 
		ACH_PARTICIPATION._name				= "achievement_participation";
		ACH_PARTICIPATION._id 				= "YOUR_ACHIEVEMENT_ID_PARTICIPATION";
													 
		ACH_YOUCAMEBACK._name				= "achievement_youcameback";
		ACH_YOUCAMEBACK._id 				= "YOUR_ACHIEVEMENT_ID_YOUCAMEBACK";
													 
		ACH_TRYING._name					= "achievement_trying";
		ACH_TRYING._id 						= "YOUR_ACHIEVEMENT_ID_TRYING";
													 
		ACH_MAVRICK._name					= "achievement_mavrick";
		ACH_MAVRICK._id 					= "YOUR_ACHIEVEMENT_ID_MAVRICK";
	}

	//	the user actions	=========================================
	public static void UnlockAchievement (PlayerServiceAchievments ach_name)
	{		
		//if it is Android 
		if (Application.platform == RuntimePlatform.Android) {			

			// Google Play gets the resource name. Game Center gets progress 100 for the _id, which
			// completes the achievement, along with the plugin's boolean flag. Other platforms get
			// no call.
			GooglePlayManager.instance.reportAchievement (ach_name._name);
		} 
		//if it is iOS
		else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			GameCenterManager.submitAchievement (100, ach_name._id, true);
		}		
	}

	/// <summary>
	/// Sends the score unchanged. It is not compared with any saved best here, so any best-score
	/// rule is left to the platform.
	/// </summary>
	public static void UpdateLeaderBoard (PlayerServiceLeaderBoards leaderboardid, int score)
	{

		if (Application.platform == RuntimePlatform.Android) {

			GooglePlayManager.instance.submitScore (leaderboardid._name, score);		
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
										
			GameCenterManager.reportScore (score, leaderboardid._id);		
		}
	}

	/// <summary>
	/// Opens the platform's list of all leaderboards. The overload below opens a single board.
	/// </summary>
	public static void ShowLeaderBoard()
	{
		if (Application.platform == RuntimePlatform.Android) {
			
			GooglePlayManager.instance.showLeaderBoardsUI ();
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			GameCenterManager.showLeaderBoards ();
		}
	}
	
	public static void ShowLeaderBoard(PlayerServiceLeaderBoards leaderboardid)
	{
		if (Application.platform == RuntimePlatform.Android) {
			
			// The same split as elsewhere: Android looks the board up by _name, iOS by _id.
			GooglePlayManager.instance.showLeaderBoard (leaderboardid._name);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			GameCenterManager.showLeaderBoard (leaderboardid._id);
		}
	}

	// Backend Call Backs =============================================
	void OnPlayerDisconnected () 
	{
		// Only updates the label. Nothing here reconnects after a disconnect.
		playerLabel = "Player disconnected";
	}

	void OnPlayerConnected () 
	{
		// Asks Google Play for the player profile. The result comes back as the player_loaded
		// event, which OnPlayerInfoLoaded handles.
		GooglePlayManager.instance.loadPlayer();			
	}
	
	/// <summary>
	/// Submits an absolute value and leaves the saved total unchanged. On Android it goes through
	/// UpdateLeaderBoard; on iOS it calls reportScore directly, the same call that
	/// UpdateLeaderBoard's iOS branch makes.
	/// </summary>
	public static void LB_UpdateDirectly(PlayerServiceLeaderBoards Leaderboard, int val)
	{
		// print is MonoBehaviour's static logging method, so it works inside this static method.
		print ("Value from save is: " + val.ToString() + " For Leadboard: " + Leaderboard._showName);
		if (Application.platform == RuntimePlatform.Android) {
			
			UpdateLeaderBoard(Leaderboard, val);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
			GameCenterManager.reportScore (val, Leaderboard._id);
		}
	}
	
	/// <summary>
	/// Keeps a running total on the device. It reads the saved total by _id, adds the increment,
	/// submits the sum and then stores it. For example, saved 40 with incremental 3 submits 43 and
	/// saves 43.
	/// </summary>
	public static void LB_UpdateLeaderBoardIncremental(PlayerServiceLeaderBoards Leaderboard, int incremental)
	{
		int total = SaveGameManager.GetLeaderBoardSavedData (Leaderboard._id);
		
		print ("Value from save is: " + total.ToString() + " Should increment: " + incremental.ToString() + " For Leadboard: " + Leaderboard._showName);
		total += incremental;
		UpdateLeaderBoard(Leaderboard, total);

		
		// The save does not depend on the platform, so the total keeps growing even where
		// UpdateLeaderBoard sends nothing.
		SaveGameManager.SetLeaderBoardSavedData (Leaderboard._id, total);
	}
	
	
	
	/// <summary>
	/// Returns the locally saved progress count for the achievement. It does not query Google Play
	/// or Game Center.
	/// </summary>
	public static int ACH_CheckAchievement(PlayerServiceAchievments ach)
	{
		return SaveGameManager.GetAchSavedData (ach._id);
	}

	/// <summary>
	/// Only changes the stored counter; saved 9 with incremental 1 stores 10. Nothing here reports
	/// to a platform or unlocks. A caller must read the count with ACH_CheckAchievement and call
	/// UnlockAchievement itself.
	/// </summary>
	public static void ACH_UpdateAchievementIncremental(PlayerServiceAchievments ach, int incremental)
	{
		int total = SaveGameManager.GetAchSavedData (ach._id);
		
		print ("Value from save is: " + total.ToString() + "Should increment: " + incremental.ToString() + " For Achievement: " + ach._name);
		total += incremental;
		

		SaveGameManager.SetAchSavedData (ach._id, total);
	}

	// game center events ==========================
	void OnAuth() {
		// Shows a native dialog with the Game Center player ID and display name, then stores the
		// display name in the field the Android path also fills.
		IOSNative.showMessage("Player Authed ", "ID: " + GameCenterManager.player.playerId + "\nName: " +  GameCenterManager.player.displayName);		
		GAMECENTERNAME = GameCenterManager.player.displayName;
	}
	
	void OnAuthFailed() {
		// Only shows a message. GAMECENTERNAME keeps its earlier value.
		IOSNative.showMessage("Game Cneter ", "Player auntification failed");
	}
	
	void OnPlayerInfoLoaded(CEvent e) {

		// The event payload is cast with as, and the result is read straight away.
		GooglePlayResult res =  e.data as GooglePlayResult;
		if(res.isSuccess) {
			// On success the player name goes into both the label and GAMECENTERNAME, so other
			// code reads one field on either platform.
			playerLabel = GooglePlayManager.instance.player.name;
			GAMECENTERNAME = playerLabel;			
			print (GAMECENTERNAME);
		} else {
			// On failure only the label changes, and GAMECENTERNAME keeps its earlier value.
			playerLabel = "error: " + res.message ;
		}
	}


	/// <summary>
	/// Removes the listeners that Start added, so the plugins stop holding handlers of this
	/// destroyed component.
	/// </summary>
	private void OnDestroy() 
	{
		//if it is Android
		if(Application.platform == RuntimePlatform.Android)  {
			// Removal is skipped when a plugin object reports itself destroyed, which can happen
			// during teardown because Unity does not fix the order in which objects are destroyed.
			if (!GooglePlayConnection.IsDestroyed) {
				GooglePlayConnection.instance.removeEventListener ("player_connected", OnPlayerConnected);
				GooglePlayConnection.instance.removeEventListener ("player_disconnected", OnPlayerDisconnected);
			}
	
			if (!GooglePlayManager.IsDestroyed) {
				GooglePlayManager.instance.removeEventListener ("player_loaded", OnPlayerInfoLoaded);
			}
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// On iOS the listeners are removed without a check, even when Start returned early and
			// never added them.
			GameCenterManager.dispatcher.removeEventListener("game_center_player_authenticated", OnAuth);
			GameCenterManager.dispatcher.removeEventListener("game_center_player_authentification_failed", OnAuthFailed);
		}


	}
}
