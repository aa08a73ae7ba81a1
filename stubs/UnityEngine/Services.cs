// Stand-in for the Unity engine: Time, Input, Debug, Application, Physics and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum KeyCode
	{
		None,
		Space,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		D
	}

	public static class Time
	{
		static float _timeScale = 1f;

		/// <summary>
		/// Game time in seconds; it runs at timeScale times real time.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0 ? 0 : value; }
		}
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		/// <summary>
		/// True during the frame in which the host released the key.
		/// </summary>
		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	/// <summary>
	/// What the running program is on; the host sets it as the device would.
	/// </summary>
	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string loadedLevelName { get; set; } = string.Empty;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	/// <summary>
	/// Saved settings: kept in memory and written to a file on Save. The file is named by the
	/// environment variable PLAYERPREFS_FILE, else PlayerPrefs.txt in the working folder. Missing
	/// keys read as 0 or "".
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath));
						foreach (JsonProperty p in doc.RootElement.EnumerateObject())
							prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
					}
				}
				return prefs;
			}
		}

		/// <summary>
		/// Drops what is held in memory, so the next read loads the file again, as a new start of
		/// the program would.
		/// </summary>
		internal static void Unload()
		{
			prefs = null;
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }

		public static int GetInt(string key)
		{
			return Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		public static string GetString(string key)
		{
			return Prefs.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
