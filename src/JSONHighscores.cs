using UnityEngine;
using System.Collections;

/// <summary>
/// Fetches the top scores on Start and saves them locally as space-separated scores and names. It
/// also posts new scores.
/// </summary>
public class JSONHighscores : MonoBehaviour 
{
	public string _scores = string.Empty;
	public string _names = string.Empty;

	private void Start() 
	{
		GetJSONObject();
	}
	
	public void GetJSONObject() 
	{
		string url = "http://db.scoreboard.example/p4/br/highscore.php?limit=10";
		
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www));
	}
	
	/// <summary>
	/// Null name and avatar get defaults. Empty strings are sent as they are. All values go to the
	/// server as form fields.
	/// </summary>
	public void PostJSONObject(string avatar, string name, string score, string level)
	{
		string url = "http://db.scoreboard.example/p4/br/highscore.php";
				
		if(name == null)
		{
			name = "Anonymous";
		}
		
		if(avatar == null)
		{
			avatar = "http://www.avatars.example/wp-content/uploads/2014/04/facebookSilouette_256.jpg";
		}
		
		// Create a form object for sending high score data to the server
		WWWForm form = new WWWForm();
		form.AddField("avatar", avatar);
		form.AddField("name", name);
		form.AddField("score", score);
		form.AddField("level", level);
		
		// Create a download object
		WWW www = new WWW(url, form);
		
		// Wait until the download is done
		StartCoroutine(PostRequest(www));
	}
	
	/// <summary>
	/// On error, nothing is written, so the locally saved tables keep their previous contents.
	/// </summary>
	IEnumerator WaitForRequest(WWW www)
	{
		print("=====================================");
		print("WWW Waiting...");
		
		// wait until www finishes
		yield return www;
		
		print("=====================================");
		print("WWW Done...");
		
		string tempScores = string.Empty;
		string tempNames = string.Empty;
		
		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.text);
			
			JSONObject profile = new JSONObject(www.text);
			JSONObject highscore = profile["highscores"];
			
			// Each entry adds a leading space. With 3 entries, scores builds as " a b c" and
			// becomes "a b c" after the first character is trimmed.
			for (int i = 0; i < highscore.Count; i++)
			{
				JSONObject entry = highscore[i];
				tempScores = tempScores + " " + entry["score"].ToString();
				// A space inside a name becomes a no-break space, so the names table stays one
				// entry per score.
				tempNames = tempNames + " " + entry["name"].ToString().Replace(" ", "\u00a0");
			}
			
			// Removes the double quotes that surround string values in the JSON text, so only the
			// raw values are saved.
			tempScores = tempScores.Replace("\"", string.Empty);
			// An empty list leaves an empty string, which gets no trim, and the empty tables are
			// still written.
			if(tempScores.Length > 0)
				tempScores = tempScores.Substring(1);
			tempNames = tempNames.Replace("\"", string.Empty);
			if(tempNames.Length > 0)
				tempNames = tempNames.Substring(1);
			
			SaveGameManager.WriteHighScores(tempScores);
			SaveGameManager.WriteNamesTable(tempNames);
			
		} 
		else
		{
			Debug.Log("WWW Error: "+ www.error);
		}
	}
	
	/// <summary>
	/// Only logs the outcome. A failed post is not retried.
	/// </summary>
	IEnumerator PostRequest(WWW www)
	{
		print("=====================================");
		print("WWW Waiting...");
		
		// wait until www finishes
		yield return www;
		
		print("=====================================");
		print("WWW Done...");
		
		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.data);
			Debug.Log("Sent facebook uid to db");
		} 
		else
		{
			Debug.Log("WWW Error: "+ www.error);
		}	
	}
}
