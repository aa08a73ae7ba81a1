using UnityEngine;

/// <summary>
/// The game's UI. It registers itself with GameState on start; GameOver ends the run by printing
/// its result and the highscore table, submitting the leaderboards and posting the score online.
/// </summary>
public class MainUI : MonoBehaviour
{
	public JSONHighscores _jsonHighscores;

	void Start()
	{
		GameState.SetMainUI(this);
	}

	public void GameOver()
	{
		Scene scene = GameState.GetScene();
		int distance = (int)scene.GetDistanceTraveled();
		int collectables = scene.GetCollectableCount();
		int turrets = scene.GetTurretsDestroyedCount();

		print("Game Over! Distance: " + distance + " Collectables: " + collectables + " Turrets destroyed: " + turrets);

		// The highscore table that JSONHighscores fetched: names and scores, space-separated in the
		// same order.
		string[] names = SaveGameManager.GetNamesTable().Split(' ');
		string[] scores = SaveGameManager.GetHighScores().Split(' ');
		print("Highscores:");
		for (int i = 0; i < names.Length && i < scores.Length; i++)
		{
			if (names[i] != "")
				print("  " + names[i] + " " + scores[i]);
		}

		PlayServiceManager.LB_UpdateDirectly(PlayServiceManager.DISTANCE, distance);
		PlayServiceManager.LB_UpdateDirectly(PlayServiceManager.GAMESPLAYED, SaveGameManager.GetPlayCount());
		PlayServiceManager.LB_UpdateLeaderBoardIncremental(PlayServiceManager.TOTALDISTANCE, distance);
		PlayServiceManager.LB_UpdateLeaderBoardIncremental(PlayServiceManager.FUELCOLLECTED, collectables);
		PlayServiceManager.LB_UpdateLeaderBoardIncremental(PlayServiceManager.AIRTIME, (int)GameState.GetPlayer().GetAirTime());
		PlayServiceManager.LB_UpdateLeaderBoardIncremental(PlayServiceManager.TURRETS, turrets);

		_jsonHighscores.PostJSONObject(FacebookInit.FBAVATARURL, FacebookInit.FBNAME, distance.ToString(), GameState.GetDifficulty().ToString());
	}
}
