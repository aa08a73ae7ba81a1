using UnityEngine;
using System;

/// <summary>
/// Keeps the score table, names, play count and per-id counters in PlayerPrefs.
/// </summary>
public class SaveGameManager : MonoBehaviour {
	
	public bool _clearSave = false;
	
	void Start () {
		InitializeSavePlayerPrefs();

	}
	
	// Setup the data for the game if it is the first time the game is playered
	void InitializeSavePlayerPrefs () {
		print("Initializing Player Prefs");
		// The GameSetup flag is written last, so a setup that is cut short runs again on the next
		// start.
		if(PlayerPrefs.HasKey("GameSetup")){
			print("Player Prefs Already Exsist because "+ PlayerPrefs.HasKey("GameSetup") + " is true");
			return;
		}

		// Lets clear the old playerprefs if there is anything there from a previous game before we fill it
		PlayerPrefs.DeleteAll();
		print("Deleting All Keys");

		// Set up the initial high scores and names
		
		string highscores = Convert.ToString(500) +" "+ Convert.ToString(750) +" "+ Convert.ToString(1000) +" "+ Convert.ToString(1250) +" "+ Convert.ToString(1500) +" "+ Convert.ToString(1750) +" "+ Convert.ToString(2000) +" "+ Convert.ToString(2250) +" "+ Convert.ToString(2500) +" "+ Convert.ToString(3000);
		PlayerPrefs.SetString("ScoreTable", highscores);
		// This string ends with a trailing space, unlike the score string, so splitting it on
		// spaces gives an extra empty entry.
		string names = "CPU" +" "+ "CPU" +" "+ "CPU" +" "+ "CPU" +" "+ "CPU" +" "+ "CPU" +" "+ "CPU" +" "+ "CPU" +" "+ "CPU" +" "+ "CPU" +" "; 
		PlayerPrefs.SetString("NamesTable", names);
		
		//Write the number of times the play has played
		PlayerPrefs.SetInt("PlayCount", 0);
		// Each id starts at 0 so that the getters below read stored values from the first run.
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQGw", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQHA", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQHg", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQAQ", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQAg", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQAw", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQBA", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQBQ", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQBg", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQBw", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQCA", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQCQ", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQCg", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQCw", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQDA", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQDQ", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQDg", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQDw", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQEA", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQEQ", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQEg", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQEw", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQFA", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQFQ", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQFg", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQFw", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQGA", 0);
		PlayerPrefs.SetInt("CgkIiKiLk8kEEAIQGQ", 0);

		//Store the game setup into the player perfs so that it doesnt get erased
		PlayerPrefs.SetInt("GameSetup", 1);
		PlayerPrefs.Save ();
		
	}
	
	public static void WriteNamesTable(string names){
		PlayerPrefs.SetString("NamesTable", names);
		
		PlayerPrefs.Save ();
	}
	
	public static string GetNamesTable(){
		return PlayerPrefs.GetString("NamesTable");
	}
	
	//*********** Basic Player Prefs Control ***************
	//High Scores
	public static string GetHighScores(){
		return PlayerPrefs.GetString("ScoreTable");
	}
	public static void WriteHighScores(string scores){
		PlayerPrefs.SetString("ScoreTable", scores);
		
		PlayerPrefs.Save ();
	}	
	
	//Play Count
	public static int IncrementPlayCount(){
		// A missing key reads as 0, so the first increment returns 1.
		int playCount = PlayerPrefs.GetInt("PlayCount");
		playCount ++;
		PlayerPrefs.SetInt("PlayCount", playCount);
		
		PlayerPrefs.Save ();
	
		return playCount;
	}
	
	public static int GetPlayCount(){
		return PlayerPrefs.GetInt("PlayCount");
	}
	
	//*********** Leaderboard Functions ***************
	public static int GetLeaderBoardSavedData(string id){
		// An id that was never stored returns 0.
		return PlayerPrefs.GetInt(id);
	}
	public static void SetLeaderBoardSavedData(string id, int val){
		PlayerPrefs.SetInt(id, val);
		PlayerPrefs.Save ();
	}
	//**************** Achievements ****************
	public static int GetAchSavedData(string id){
		return PlayerPrefs.GetInt(id);
	}
	public static void SetAchSavedData(string id, int val){
		PlayerPrefs.SetInt(id, val);
		PlayerPrefs.Save ();
	}
}
