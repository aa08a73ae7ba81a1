// Stand-ins for the Google Play services plug-in and the iOS Game Center plug-in. No service can be
// reached: the host signs a player in (none by default), and what the game reports while connected
// or authenticated is recorded: achievements unlocked and the best score of each leaderboard.
using System.Collections.Generic;
using UnityEngine;

public enum LogLevel
{
	NONE,
	INFO
}

public class CEvent
{
	public object data;

	public CEvent(object data)
	{
		this.data = data;
	}
}

/// <summary>
/// Listeners by event name, with or without the event's data.
/// </summary>
public class EventDispatcher
{
	readonly Dictionary<string, List<System.Delegate>> listeners = new Dictionary<string, List<System.Delegate>>();

	public void addEventListener(string eventName, EventHandlerFunction handler) { Add(eventName, handler); }
	public void addEventListener(string eventName, DataEventHandlerFunction handler) { Add(eventName, handler); }
	public void removeEventListener(string eventName, EventHandlerFunction handler) { Remove(eventName, handler); }
	public void removeEventListener(string eventName, DataEventHandlerFunction handler) { Remove(eventName, handler); }

	void Add(string eventName, System.Delegate handler)
	{
		if (!listeners.ContainsKey(eventName))
			listeners[eventName] = new List<System.Delegate>();
		listeners[eventName].Add(handler);
	}

	void Remove(string eventName, System.Delegate handler)
	{
		if (listeners.ContainsKey(eventName))
			listeners[eventName].Remove(handler);
	}

	public int ListenerCount(string eventName)
	{
		return listeners.ContainsKey(eventName) ? listeners[eventName].Count : 0;
	}

	public void dispatch(string eventName, object data = null)
	{
		if (!listeners.ContainsKey(eventName))
			return;
		foreach (System.Delegate handler in listeners[eventName].ToArray())
		{
			if (handler is EventHandlerFunction plain)
				plain();
			else
				((DataEventHandlerFunction)handler)(new CEvent(data));
		}
	}
}

public class GooglePlayResult
{
	public bool isSuccess;
	public string message;
}

public class GooglePlayer
{
	public string name;
}

public class GooglePlayConnection : EventDispatcher
{
	public static GooglePlayConnection instance { get; private set; } = new GooglePlayConnection();
	public static GPConnectionState state { get; private set; } = GPConnectionState.STATE_UNCONFIGURED;
	/// <summary>
	/// Here the plug-in is a plain object that is never torn down.
	/// </summary>
	public static bool IsDestroyed { get { return false; } }

	/// <summary>
	/// The host's part: a new start of the program, with nothing connected.
	/// </summary>
	public static void Reset()
	{
		instance = new GooglePlayConnection();
		state = GPConnectionState.STATE_UNCONFIGURED;
	}

	public void start(LogLevel logLevel)
	{
		state = GPConnectionState.STATE_DISCONNECTED;
	}

	public void connect()
	{
		if (state == GPConnectionState.STATE_UNCONFIGURED)
			return;
		state = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected");
	}
}

public class GooglePlayManager : EventDispatcher
{
	public static GooglePlayManager instance { get; private set; } = new GooglePlayManager();
	/// <summary>
	/// Here the plug-in is a plain object that is never torn down.
	/// </summary>
	public static bool IsDestroyed { get { return false; } }

	/// <summary>
	/// The host's part: the name of the player signed in on the device, or null.
	/// </summary>
	public static string signedInPlayer;

	public GooglePlayer player { get; private set; }
	public readonly HashSet<string> achievements = new HashSet<string>();
	public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

	public static void Reset()
	{
		instance = new GooglePlayManager();
		signedInPlayer = null;
	}

	static bool Connected { get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; } }

	public void loadPlayer()
	{
		var result = new GooglePlayResult { isSuccess = Connected && signedInPlayer != null };
		if (result.isSuccess)
			player = new GooglePlayer { name = signedInPlayer };
		else
			result.message = "no player signed in";
		Debug.Log("Google Play: player load " + (result.isSuccess ? "done: " + player.name : "failed: " + result.message));
		dispatch("player_loaded", result);
	}

	public void reportAchievement(string achievementName)
	{
		if (Connected)
			achievements.Add(achievementName);
	}

	public void submitScore(string leaderboardName, long score)
	{
		if (Connected && (!scores.ContainsKey(leaderboardName) || scores[leaderboardName] < score))
			scores[leaderboardName] = score;
	}

	public void showLeaderBoardsUI()
	{
		Debug.Log("Google Play: leaderboards " + string.Join(", ", scores));
	}

	public void showLeaderBoard(string leaderboardName)
	{
		Debug.Log("Google Play: leaderboard " + leaderboardName + " best " + (scores.ContainsKey(leaderboardName) ? scores[leaderboardName] : 0));
	}
}

public class GameCenterPlayer
{
	public string playerId;
	public string displayName;
}

public class IOSNative
{
	public static readonly IOSNative instance = new IOSNative();

	/// <summary>
	/// The native side needs no setting up without a device.
	/// </summary>
	public void Init()
	{
	}

	public static void showMessage(string title, string message)
	{
		Debug.Log("iOS message: " + title + ": " + message);
	}
}

public static class GameCenterManager
{
	public static EventDispatcher dispatcher { get; private set; } = new EventDispatcher();
	public static GameCenterPlayer player { get; private set; }
	public static string signedInPlayer;
	public static readonly HashSet<string> registered = new HashSet<string>();
	public static readonly Dictionary<string, float> achievements = new Dictionary<string, float>();
	public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

	public static void Reset()
	{
		dispatcher = new EventDispatcher();
		player = null;
		signedInPlayer = null;
		registered.Clear();
		achievements.Clear();
		scores.Clear();
	}

	/// <summary>
	/// Authentication answers on a later frame, as the real service does.
	/// </summary>
	public static void init()
	{
		new GameObject("GameCenterAuthentication").AddComponent<GameCenterAuthentication>();
	}

	class GameCenterAuthentication : MonoBehaviour
	{
		void Update()
		{
			if (signedInPlayer != null)
			{
				player = new GameCenterPlayer { playerId = "G:" + signedInPlayer.ToLowerInvariant(), displayName = signedInPlayer };
				dispatcher.dispatch("game_center_player_authenticated");
			}
			else
			{
				dispatcher.dispatch("game_center_player_authentification_failed");
			}
			Destroy(gameObject);
		}
	}

	public static void registerAchievement(string achievementId)
	{
		registered.Add(achievementId);
	}

	public static void submitAchievement(float percent, string achievementId, bool notifyComplete)
	{
		if (player != null && registered.Contains(achievementId))
			achievements[achievementId] = System.Math.Max(percent, achievements.GetValueOrDefault(achievementId));
	}

	public static void reportScore(long score, string leaderboardId)
	{
		if (player != null && (!scores.ContainsKey(leaderboardId) || scores[leaderboardId] < score))
			scores[leaderboardId] = score;
	}

	public static void showLeaderBoards()
	{
		Debug.Log("Game Center: leaderboards " + string.Join(", ", scores));
	}

	public static void showLeaderBoard(string leaderboardId)
	{
		Debug.Log("Game Center: leaderboard " + leaderboardId + " best " + scores.GetValueOrDefault(leaderboardId));
	}
}
