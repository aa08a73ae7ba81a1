// The engine's part: builds a level's objects as Unity would load them from the scene and its
// prefabs, presses the start button and passes on the player's input, frame by frame. Art, sound
// and line data are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Level
{
	/// <summary>
	/// Each Step advances the engine by this one sixtieth of a second, so Wait(1) runs 60 frames
	/// and PlayToGameOver's default 600 seconds is at most 36000 frames.
	/// </summary>
	public const float Frame = 1f / 60;
	/// <summary>
	/// Ring order of the walls, going counter-clockwise from the bottom in 45 degree steps about z:
	/// SectionPrefab turns wall k by k * 45 degrees, and Status maps a z angle back to an index, so
	/// reordering this array changes both the built tunnel and the reported lane.
	/// </summary>
	public static readonly string[] Walls = { "Bottom", "BottomRight", "Right", "TopRight", "Top", "TopLeft", "Left", "BottomLeft" };

	/// <summary>
	/// Build sets scene; easyTouch, highscores and facebookLabel are set only by BuildGame, so they
	/// stay null in any level other than "Game".
	/// </summary>
	public Scene scene;
	public EasyTouch easyTouch;
	public JSONHighscores highscores;
	public NGUIVector facebookLabel;
	public GameObject logo;

	/// <summary>
	/// Starts the program at a level: the engine and the services begin afresh, with the given
	/// platform, the player signed in to the play services, the Facebook user logged in and the
	/// Facebook account on the device for the game's login, if any.
	/// </summary>
	public static Level Load(string name, RuntimePlatform platform = RuntimePlatform.Android, string player = null, string facebook = null, string facebookLogin = null)
	{
		Engine.Reset();
		GooglePlayConnection.Reset();
		GooglePlayManager.Reset();
		GameCenterManager.Reset();
		// The ad request list is cleared because PlayToGameOver treats the first recorded request
		// as the sign of game over.
		ManageAdMob.requests.Clear();
		Application.platform = platform;
		GooglePlayManager.signedInPlayer = player;
		GameCenterManager.signedInPlayer = player;
		// The lower-cased name becomes the Facebook user id and the name as given becomes the
		// first name; a null name signs out, so FB.IsLoggedIn is false.
		FB.SignIn(facebook == null ? null : facebook.ToLowerInvariant(), facebook);
		// With no account on the device, FB.Login calls back with a cancelled error instead of
		// logging in.
		FB.AddAccount(facebookLogin == null ? null : facebookLogin.ToLowerInvariant(), facebookLogin);

		var level = new Level();
		// Build is handed to Engine.Load as the level's loader, so scene and the other fields are
		// filled only when the engine runs it.
		Engine.Load(name, () => level.Build(name));
		return level;
	}

	void Build(string name)
	{
		new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
		new GameObject("PlayServiceManager").AddComponent<PlayServiceManager>();
		scene = new GameObject("Scene").AddComponent<Scene>();

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -12);
		camera.AddComponent<Camera>();
		camera.AddComponent<ChaseCam>();
		// The camera's black "Gradient" backdrop is a child at the camera's own origin.
		Child(camera, "Gradient", Vector3.zero).AddComponent<Renderer>().material.color = Color.black;

		logo = new GameObject("Logo");
		logo.AddComponent<Renderer>();
		logo.AddComponent<FadeOff>();

		GameObject soundManager = Engine.Asset("SoundManager");
		soundManager.AddComponent<SoundManager>();
		scene._soundManager = soundManager;
		scene._music = Clip("Music");

		// Only the Game level gets UI, input, prefabs, sections, player and spawners; other levels
		// end with the managers, camera, logo and sound.
		if (name == "Game")
		{
			BuildGame();
		}
	}

	void BuildGame()
	{
		highscores = new GameObject("JSONHighscores").AddComponent<JSONHighscores>();
		// MainUI.GameOver posts the final score through this same JSONHighscores object.
		new GameObject("MainUI").AddComponent<MainUI>()._jsonHighscores = highscores;

		GameObject label = new GameObject("FacebookLabel");
		label.AddComponent<Renderer>();
		label.AddComponent<SortingFix>();
		facebookLabel = label.AddComponent<NGUIVector>();
		// FacebookInit writes its text into this label, which Program prints at the end of a Game
		// run.
		new GameObject("FacebookInit").AddComponent<FacebookInit>()._fbText = facebookLabel;

		GameObject touch = new GameObject("EasyTouch");
		easyTouch = touch.AddComponent<EasyTouch>();
		scene._tolerance = touch.AddComponent<Tolerance>();

		Engine.RegisterPrefab("Prefabs/Sign_Prefab", Prefab("Sign_Prefab", null, Vector3.zero, Vector3.zero));
		// The blocker's box is 3.8 wide, the same width as a wall collider, and raised 1.5 so it
		// stands on the wall.
		Engine.RegisterPrefab("Prefabs/Fullblock_Prefab", Prefab("Fullblock_Prefab", "Blocker", new Vector3(0, 1.5f, 0), new Vector3(3.8f, 3, 2)));
		Engine.RegisterPrefab("Prefabs/Collectable_Prefab", CollectablePrefab("Collectable_Prefab", Collectable.CollectableType.Fuel));
		Engine.RegisterPrefab("Prefabs/Repair_Prefab", CollectablePrefab("Repair_Prefab", Collectable.CollectableType.Repair));
		// One enemy bullet prefab is shared by the ground turret and the flying turret.
		GameObject enemyBullet = Prefab("NMEBullet", "NMEBullet", Vector3.zero, new Vector3(0.5f, 0.5f, 2));
		enemyBullet.AddComponent<Bullet>();
		Engine.RegisterPrefab("Prefabs/TurretParent", TurretPrefab("TurretParent", false, enemyBullet));

		// The same section object goes into all three setup groups and the spawn setups, so
		// whichever group the scene picks, it builds from this section.
		GameObject section = SectionPrefab();
		scene._setupsGroup1.Add(section);
		scene._setupsGroup2.Add(section);
		scene._setupsGroup3.Add(section);
		scene._spawnSetups.Add(section);

		scene._player = PlayerPrefab();
		scene._playerLine = new Scene.Lines { name = "PlayerLine", byteArray = new TextAsset(), Material = new Material(), color = Color.white, size = 2 };

		// The flying variant differs only by its spawn sound and a FlyingTurretPositioning
		// component.
		scene._flyingTurretPrefab = TurretPrefab("FlyingTurret", true, enemyBullet);
		scene._flyingSpawnerParent = new GameObject("FlyingSpawners");
		foreach (Scene.FlyingSpawnLocations location in Enum.GetValues(typeof(Scene.FlyingSpawnLocations)))
		{
			// Each spawner flies in from outside the tube toward its side of it; the centre one
			// comes from ahead.
			Vector3 side = FlyingDirection(location);
			// For example Right starts at (15, 0, 0) and ends at (2.5, 0, 0); TopRight starts at
			// (10.5, 10.5, 0) and ends at (1.75, 1.75, 0); Center gets a zero direction, so it
			// starts 60 ahead on z and ends at the origin.
			Vector3 start = location == Scene.FlyingSpawnLocations.Center ? new Vector3(0, 0, 60) : side * 15;
			scene._flyingSpawners.Add(new Scene.FlyingSpawners
			{
				start = Child(scene._flyingSpawnerParent, location + "Start", start).transform,
				end = Child(scene._flyingSpawnerParent, location + "End", side * 2.5f).transform,
				location = location
			});
		}
	}

	/// <summary>
	/// The diagonals use 0.7 per axis, giving a length of about 0.99, close to the straight
	/// directions' length of 1; any location not listed, Center included, gets the zero vector.
	/// </summary>
	static Vector3 FlyingDirection(Scene.FlyingSpawnLocations location)
	{
		switch (location)
		{
		case Scene.FlyingSpawnLocations.Top: return new Vector3(0, 1, 0);
		case Scene.FlyingSpawnLocations.TopRight: return new Vector3(0.7f, 0.7f, 0);
		case Scene.FlyingSpawnLocations.TopLeft: return new Vector3(-0.7f, 0.7f, 0);
		case Scene.FlyingSpawnLocations.Right: return new Vector3(1, 0, 0);
		case Scene.FlyingSpawnLocations.Left: return new Vector3(-1, 0, 0);
		case Scene.FlyingSpawnLocations.Bottom: return new Vector3(0, -1, 0);
		case Scene.FlyingSpawnLocations.BottomLeft: return new Vector3(-0.7f, -0.7f, 0);
		case Scene.FlyingSpawnLocations.BottomRight: return new Vector3(0.7f, -0.7f, 0);
		default: return Vector3.zero;
		}
	}

	/// <summary>
	/// A tunnel section: 16 "Sec_" rows 20 apart, each a ring of the eight walls. Wall k of the
	/// ring order sits at radius 5, turned k * 45 degrees about z from the bottom one.
	/// </summary>
	public static GameObject SectionPrefab()
	{
		GameObject root = Engine.Asset("Section");
		Setups setups = root.AddComponent<Setups>();
		setups._procedural = true;
		setups._tunnelSection = new Setups.BuildTunnelSections
		{
			tunnelType = Setups.TunnelType.SpiralCounterClockwise,
			_widthMin = 2, _widthMax = 4, _lengthMin = 4, _lengthMax = 8, _offsetMax = -1, _offsetMin = -2
		};
		for (int row = 0; row < 16; row++)
		{
			// The rows are named "Sec_00" to "Sec_15" and sit at z 0, 20, ... 300, and each wall
			// collider is 20 long, so the rows meet end to end.
			GameObject sec = Child(root, "Sec_" + row.ToString("00"), new Vector3(0, 0, row * 20));
			for (int k = 0; k < Walls.Length; k++)
			{
				// The same turn both places the wall and rotates it, so the collider's thin 0.1
				// side always faces the tube's centre; for k = 2 the position is (5, 0, 0), the
				// Right wall.
				Quaternion turn = Quaternion.Euler(0, 0, k * 45);
				GameObject wall = Child(sec, Walls[k], turn * new Vector3(0, -5, 0));
				wall.transform.localRotation = turn;
				wall.tag = "Beam";
				wall.AddComponent<Renderer>();
				wall.AddComponent<BeamState>();
				Collider box = wall.AddComponent<Collider>();
				box.size = new Vector3(3.8f, 0.1f, 20);
			}
		}
		return root;
	}

	static GameObject PlayerPrefab()
	{
		GameObject root = Engine.Asset("PlayerParent");
		// The ship starts at the Bottom wall's position, 5 below its parent's axis, so turning the
		// parent about z carries it round the ring, and Status reads the lane from that turn.
		GameObject ship = Child(root, "Player", new Vector3(0, -5, 0));
		ship.AddComponent<Collider>().size = new Vector3(1, 0.1f, 2);
		Player player = ship.AddComponent<Player>();
		// The camera's target sits 3 up and 8 behind the ship; ChaseCam copies a target's rotation
		// once the player has set one.
		Child(ship, "CamTarget", new Vector3(0, 3, -8));
		player.playerActual = Child(ship, "PlayerActual", Vector3.zero);
		player.playerActual.AddComponent<Renderer>();
		player.playerActual.AddComponent<Animation>();
		player._bullSpawnLocation = Child(ship, "BulletSpawn", new Vector3(0, 0.5f, 1.5f));
		player._impactSpawnLocation = Child(ship, "ImpactSpawn", Vector3.zero);
		player.nmeTarget = Child(ship, "NMETarget", new Vector3(0, 0.5f, 0)).transform;

		player._basicBullet = Prefab("Bullet", "Bullet", Vector3.zero, new Vector3(0.5f, 0.5f, 2));
		player._basicBullet.AddComponent<Bullet>();
		player._goodLandingFX = Effect("GoodLandingFX");
		player._badLandingFX = Effect("BadLandingFX");
		player._dieVFX = Effect("DieVFX");
		// The true flag marks these pieces as the player's shrapnel, unlike the turret's.
		player._shrapnel.Add(ShrapnelPrefab("PlayerShrap1", true));
		player._shrapnel.Add(ShrapnelPrefab("PlayerShrap2", true));

		player._takeDamageSounds.Add(Clip("TakeDamage1"));
		player._takeDamageSounds.Add(Clip("TakeDamage2"));
		player._shootSound = Clip("Shoot");
		player._repairSound = Clip("Repair");
		player._fuelPickupSound = Clip("FuelPickup");
		player._alarmSound = Clip("Alarm");
		player._moveSound = Clip("Move");
		player._redLanding = Clip("RedLanding");
		player._greenLanding = Clip("GreenLanding");
		player._playerDie1 = Clip("PlayerDie1");
		player._playerDie2 = Clip("PlayerDie2");
		player._impactNMEShot1 = Clip("ImpactNMEShot1");
		player._impactNMEShot2 = Clip("ImpactNMEShot2");
		return root;
	}

	static GameObject TurretPrefab(string name, bool flying, GameObject bullet)
	{
		GameObject root = Prefab(name, null, new Vector3(0, 1.5f, 0), new Vector3(2, 3, 2));
		root.AddComponent<AudioSource>();
		Turret turret = root.AddComponent<Turret>();
		turret._flying = flying;
		turret._turretBottom = Child(root, "TurretBottom", Vector3.zero).transform;
		turret._turretTop = Child(root, "TurretTop", new Vector3(0, 1.5f, 0)).transform;
		// The turret's parts form a chain: top on the bottom's root, cannon on the top, and bullet
		// spawn 2 ahead of the cannon; a Bullet starts at its spawn transform and flies along its
		// forward, so this chain sets where and which way shots leave.
		turret._turretCannon = Child(turret._turretTop.gameObject, "TurretCannon", new Vector3(0, 0.5f, 0)).transform;
		turret._bulletSpawnLocation = Child(turret._turretCannon.gameObject, "BulletSpawn", new Vector3(0, 0, 2)).transform;
		turret._basicBullet = bullet;
		turret._impactFX = Effect("ImpactFX");
		turret._shrapnel.Add(ShrapnelPrefab("TurretTopShrap", false));
		turret._shrapnel.Add(ShrapnelPrefab("TurretBaseShrap", false));
		turret._shootSound = Clip("TurretShoot");
		turret._destroySound1 = Clip("TurretDestroy1");
		turret._destroySound2 = Clip("TurretDestroy2");
		turret._ambientSound = Clip("TurretAmbient");
		if (flying)
		{
			turret._spawnSound = Clip("TurretSpawn");
			root.AddComponent<FlyingTurretPositioning>();
		}
		return root;
	}

	static GameObject CollectablePrefab(string name, Collectable.CollectableType type)
	{
		// Collectables get a 2 by 2 by 2 box and the "Collectable" tag; collecting one adds 10
		// fuel or 10 health.
		GameObject prefab = Prefab(name, "Collectable", Vector3.zero, new Vector3(2, 2, 2));
		prefab.AddComponent<Collectable>()._collectableType = type;
		return prefab;
	}

	/// <summary>
	/// A prefab with a blank renderer and, when it has a size, a box collider.
	/// </summary>
	static GameObject Prefab(string name, string tag, Vector3 center, Vector3 size)
	{
		GameObject prefab = Engine.Asset(name);
		prefab.AddComponent<Renderer>();
		if (tag != null)
			prefab.tag = tag;
		// A zero size means no collider at all, as for the sign, the effects and the shrapnel.
		if (size.magnitude > 0)
		{
			Collider box = prefab.AddComponent<Collider>();
			box.center = center;
			box.size = size;
		}
		return prefab;
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Prefab(name, null, Vector3.zero, Vector3.zero);
		effect.AddComponent<FadeOff>();
		return effect;
	}

	static GameObject ShrapnelPrefab(string name, bool playerShrapnel)
	{
		GameObject prefab = Prefab(name, null, Vector3.zero, Vector3.zero);
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<Shrapnel>()._playerShrap = playerShrapnel;
		return prefab;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		// The parent is set before the local position, so the position is taken relative to the
		// parent.
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The start button: the player is spawned, the camera moves in and the tunnel starts moving.
	/// </summary>
	public void PressStart()
	{
		scene.SpawnPlayer();
		scene.StartCameraMotion();
		scene.StartMoving();
	}

	public void Step()
	{
		Engine.Step(Frame);
	}

	public void Wait(float seconds)
	{
		// The count is rounded, so 0.5 seconds gives 30 steps, 0.01 rounds up to 1 step, and zero
		// or negative times give none.
		for (int i = 0; i < Math.Round(seconds / Frame); i++)
			Step();
	}

	/// <summary>
	/// One line of input: a key released on the next frame, "swipe left|right|up|down", "tap",
	/// "wait SECONDS", or a UI button: "music|sfx|sound on|off", "leaderboards", "leaderboard NAME".
	/// </summary>
	public void Command(string line)
	{
		// Empty entries are dropped, so extra spaces are ignored; a blank line returns without
		// running a frame.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// Taps and swipes all start from this one fixed screen point.
		var centre = new Vector2(240, 400);
		switch (words[0])
		{
		case "wait":
			// A missing or unreadable number throws IndexOutOfRangeException or FormatException,
			// which Program reports as an unknown command; the return skips the trailing Step, so
			// exactly the rounded frame count runs.
			Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
			return;
		case "tap":
			easyTouch.Tap(centre);
			break;
		case "music":
		case "sfx":
		case "sound":
			// A bad or missing word throws before any muting, so no frame runs for a rejected
			// command.
			if (words[1] != "on" && words[1] != "off")
				throw new ArgumentException("on or off");
			bool mute = words[1] == "off";
			if (words[0] == "music")
				SoundManager.MuteMusic(mute);
			else if (words[0] == "sfx")
				SoundManager.MuteSFX(mute);
			else
				SoundManager.MuteAll(mute);
			break;
		case "leaderboards":
			PlayServiceManager.ShowLeaderBoard();
			break;
		case "leaderboard":
			// The name is upper-cased and looked up as a public static field of
			// PlayServiceManager, so "turrets" finds TURRETS; an unknown name or a field of
			// another type gives null.
			var board = typeof(PlayServiceManager).GetField(words[1].ToUpperInvariant())?.GetValue(null) as PlayServiceManager.PlayerServiceLeaderBoards;
			if (board == null)
				throw new ArgumentException("distance, gamesplayed, totaldistance, fuelcollected, airtime or turrets");
			PlayServiceManager.ShowLeaderBoard(board);
			break;
		case "swipe":
			// The swipe is 150 along one axis, well past EasyTouch's 15 stationary tolerance, so
			// it counts as a swipe whose direction is that axis; "swipe up" ends at (240, 550).
			int dx = words[1] == "left" ? -1 : words[1] == "right" ? 1 : 0;
			int dy = words[1] == "up" ? 1 : words[1] == "down" ? -1 : 0;
			if (dx == 0 && dy == 0)
				throw new ArgumentException("swipe left, right, up or down");
			easyTouch.Swipe(centre, new Vector2(centre.x + dx * 150, centre.y + dy * 150));
			break;
		default:
			// Any other first word is taken as a KeyCode name; an unknown one throws
			// ArgumentException.
			Engine.ReleaseKey(Enum.Parse<KeyCode>(words[0]));
			break;
		}
		// Every command except wait ends with one frame, so its input is handled before the next
		// status line.
		Step();
	}

	/// <summary>
	/// The lane is the wall under the ship, from the turn of the player's parent.
	/// </summary>
	public string Status()
	{
		Player player = GameState.GetPlayer();
		string hp = "-", fuel = "-", lane = "-";
		// A destroyed or missing player tests false, and the hp, fuel and lane fields stay "-".
		if (player)
		{
			hp = player._hp.ToString();
			fuel = player._fuel.ToString();
			// For example a parent turn of 90 degrees gives 90 / 45 = 2, the "Right" wall; 350
			// degrees rounds to 8, and the modulo wraps it back to 0, "Bottom".
			lane = Walls[(int)Math.Round(player.transform.parent.eulerAngles.z / 45) % 8];
		}
		// The invariant culture keeps the decimal point a dot whatever the machine's settings.
		return string.Format(CultureInfo.InvariantCulture, "time {0:F2}s  distance {1:F0}  difficulty {2}  hp {3}  fuel {4}  lane {5}  collectables {6}  turrets destroyed {7}  music {8}  sfx {9}",
			Time.time, scene.GetDistanceTraveled(), GameState.GetDifficulty(), hp, fuel, lane, scene.GetCollectableCount(), scene.GetTurretsDestroyedCount(),
			GameState.MUTEMUSIC ? "muted" : "on", GameState.MUTESFX ? "muted" : "on");
	}

	/// <summary>
	/// Plays on until the run's game over has shown its ad, then lets the score's post finish.
	/// </summary>
	public bool PlayToGameOver(float maxSeconds = 600)
	{
		// Frames run until the first ad request is recorded, which is taken as the game over, or
		// until maxSeconds of game time have passed.
		for (float t = 0; t < maxSeconds && ManageAdMob.requests.Count == 0; t += Frame)
			Step();
		// While the engine still waits on a request, such as the score's post, each round sleeps
		// 10 ms of real time before a frame, for at most 1000 rounds.
		for (int i = 0; i < 1000 && Engine.Waiting; i++)
		{
			Thread.Sleep(10);
			Step();
		}
		// The result is false when no ad request was ever recorded, meaning no game over was
		// reached.
		return ManageAdMob.requests.Count > 0;
	}

	/// <summary>
	/// What the service stand-ins recorded.
	/// </summary>
	public static IEnumerable<string> ServiceRecords()
	{
		yield return "Play services player: " + PlayServiceManager.GAMECENTERNAME;
		// Achievements and scores are sorted by name so the printed records keep the same order
		// from run to run; ads stay in the order they were requested.
		yield return "Google Play achievements: " + string.Join(", ", GooglePlayManager.instance.achievements.OrderBy(a => a));
		yield return "Google Play leaderboards: " + string.Join(", ", GooglePlayManager.instance.scores.OrderBy(s => s.Key).Select(s => s.Key + " " + s.Value));
		yield return "Game Center achievements: " + string.Join(", ", GameCenterManager.achievements.OrderBy(a => a.Key).Select(a => a.Key + " " + a.Value + "%"));
		yield return "Game Center leaderboards: " + string.Join(", ", GameCenterManager.scores.OrderBy(s => s.Key).Select(s => s.Key + " " + s.Value));
		yield return "Ads: " + string.Join(", ", ManageAdMob.requests);
	}
}
