// Stand-in for the Facebook SDK (a sign-in service): no account can be reached, so the host signs
// a user in, or puts an account on the device for the login dialog (none by default, so not logged
// in), and the Graph API answers are built from the logged-in user.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public string Text { get; }
	public string Error { get; }

	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	static string userName;
	static string accountId, accountName;
	static HideUnityDelegate onHide;

	public static bool IsLoggedIn { get { return UserId != null; } }
	public static string UserId { get; private set; }

	/// <summary>
	/// The host's part: signs a user in, or out with null.
	/// </summary>
	public static void SignIn(string userId, string firstName)
	{
		UserId = userId;
		userName = firstName;
	}

	/// <summary>
	/// The host's part: puts a user's account on the device, not logged in, for the login dialog
	/// (none with null).
	/// </summary>
	public static void AddAccount(string userId, string firstName)
	{
		accountId = userId;
		accountName = firstName;
	}

	/// <summary>
	/// The login dialog: logs in as the device's account, or is cancelled when there is none.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		if (accountId == null)
		{
			callback(new FBResult(string.Empty, "Login cancelled: no Facebook account on this device"));
			return;
		}
		SignIn(accountId, accountName);
		callback(new FBResult(JsonSerializer.Serialize(new { is_logged_in = true, user_id = UserId }), null));
	}

	/// <summary>
	/// The host's part: the SDK hides the game while its own screens show, and shows it again.
	/// </summary>
	public static void SetGameShown(bool isGameShown)
	{
		onHide?.Invoke(isGameShown);
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		onHide = onHideUnity;
		onInitComplete();
	}

	/// <summary>
	/// Answers "/me" with the fields asked for and "/me/picture" with the picture's url.
	/// </summary>
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
	{
		if (!IsLoggedIn)
		{
			callback(new FBResult(string.Empty, "An active access token must be used to query information about the current user."));
			return;
		}
		string path = query.Split('?')[0];
		var args = new Dictionary<string, string>();
		foreach (string pair in query.Contains('?') ? query.Substring(query.IndexOf('?') + 1).Split('&') : new string[0])
		{
			string[] kv = pair.Split('=');
			args[kv[0]] = kv.Length > 1 ? kv[1] : string.Empty;
		}
		if (path == "/me")
		{
			var me = new Dictionary<string, string>();
			foreach (string field in (args.GetValueOrDefault("fields") ?? "id").Split(','))
			{
				if (field == "id")
					me[field] = UserId;
				else if (field == "first_name")
					me[field] = userName;
			}
			callback(new FBResult(JsonSerializer.Serialize(me), null));
		}
		else if (path == "/me/picture")
		{
			string url = "http://graph.example/" + Uri.EscapeDataString(UserId) + "/picture?type=" + (args.GetValueOrDefault("type") ?? "normal");
			callback(new FBResult(JsonSerializer.Serialize(new { data = new { url, is_silhouette = false } }), null));
		}
		else
		{
			callback(new FBResult(string.Empty, "Unknown path components: " + path));
		}
	}
}
