/*
 * Runs the level loop. Init lays down three track sections along z. Update slides them toward
 * negative z at _gameSpeed and replaces any that passes z -350.1 with a new one 320 units beyond
 * the furthest. Before StartMoving sets _start, Update only plays the intro: the player slides in,
 * the camera returns and the gradient fades. After that it ramps up speed, raises difficulty with
 * distance and checks distance-based achievements. PlayerDies sets _deadPlayer, which makes
 * DeadPlayer decay the speed until GameOver fades the screen and runs the end UI and ads once. On
 * the start and help scenes, Init returns early and Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene : MonoBehaviour {

	/// <summary>
	/// World speed in units per second. Start copies it into startSpeed, and Update then rewrites
	/// it during the ramp-up and the death slowdown.
	/// </summary>
	public float _gameSpeed = 40;
	public GameObject _player;
	public GameObject _soundManager;
	public AudioClip _music;
	/// <summary>
	/// ChangeTolerance is called on every frame while the player is dying.
	/// </summary>
	public Tolerance _tolerance;

	SoundManager _soundManagerInstance;

	public List<GameObject> _setupsGroup1;
	public List<GameObject> _setupsGroup2;
	public List<GameObject> _setupsGroup3;
	/// <summary>
	/// Live sections. Init adds three, and the recycler in Update replaces each removed section
	/// with one new one, so the count stays at three.
	/// </summary>
	public List<GameObject> _setups;
	public List<GameObject> _spawnSetups;

	/// <summary>
	/// Accumulates _gameSpeed * deltaTime each moving frame and drives both the difficulty bands
	/// and the distance achievements.
	/// </summary>
	public float _distanceTraveled = 0.0f;
	public int _collectablesCounter = 0;
	public int _score = 0;

	public Color beamOnColor;
	public Color beamOffColor;

	public GameObject _flyingSpawnerParent;
	[System.Serializable]
	public class FlyingSpawners 
	{
		public Transform start;
		public Transform end;
		public FlyingSpawnLocations location;
	}

	public enum FlyingSpawnLocations
	{
		Top,
		TopRight,
		TopLeft,
		Right,
		Left,
		Bottom,
		BottomLeft,
		BottomRight,
		Center
	};

	public List<FlyingSpawners> _flyingSpawners;
	public List<GameObject> _flyingTurrets;
	public GameObject _flyingTurretPrefab;

	[System.Serializable]
	public class Lines
	{
		public string name;
		public TextAsset byteArray;
		public Material Material;
		public Color color;
		public float size;
		public float speed;
		public float drawDistance = 160.0f;
	}
	public Lines _tubeLine;
	public Lines _signLine;
	public Lines _shotLine;
	public Lines _playerLine;
	public Lines _playerShrap1;
	public Lines _playerShrap2;
	public Lines _playerShrap3;
	public Lines _playerShrap4;
	public Lines _playerShrap5;
	public Lines _fullBlock;
	public Lines _repairCollectable;
	public Lines _coinCollectable;
	public Lines _turretBottom;
	public Lines _turretTop;
	public Lines _turretCannon;
	public Lines _turretShot;
	public Lines _turretBottomFlying;
	public Lines _lineShrapnel;
	public Lines _triableShrapnel;
	public Lines _sqaureUI;

	/// <summary>
	/// _distanceNoDamage unlocks NOPROBLEM at 5000. _pressureDistance only grows while HP is 10 or
	/// less, is zeroed otherwise, and unlocks UNDERPRESSURE at 1000.
	/// </summary>
	public float _distanceNoDamage = 0;
	public float _pressureDistance = 0;

	int _turretsDestroyedCount;
	/// <summary>
	/// Counts every section instantiated, including the first three, so SpawnDelay turns true once
	/// the first recycled section exists.
	/// </summary>
	int _setupsCount;

	// Use this for initialization
	void Start()
	{
		// Registers the scene with GameState before anything else runs, so the GameState calls
		// below and in Init go through this instance.
		GameState.SetScene(this);
		if (_soundManager != null)
		{
			// GetSoundManager returns this instance, which stays null when no sound manager prefab
			// is assigned.
			_soundManagerInstance = ((GameObject) Instantiate(_soundManager)).GetComponent<SoundManager>();
			_soundManagerInstance._music = _music;
		}

		// Captured before the camera is moved, so StartMovingCamera later eases the position back
		// to this point.
		_camStartPos = Camera.main.transform.position;
		if (Application.loadedLevelName != "HelpScene" && Application.loadedLevelName != "HelpSceneInline")
		{
			Camera.main.transform.position = new Vector3(0f, 20f, 20f);
			Camera.main.transform.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x + 25, Camera.main.transform.eulerAngles.y, Camera.main.transform.eulerAngles.z);
		}
		// Saved here because Update overwrites _gameSpeed while ramping from zero.
		startSpeed = _gameSpeed;

		Init ();
	}

	public void Init()
	{
		GameState.OddsInit();
		GameState.SetDifficulty(1);

		// ACHIEVEMENTS?
		if (Application.loadedLevelName == "StartScreen")
		{
			PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_PARTICIPATION);
			// If the progress check returns 1.0 or more, the achievement is unlocked; otherwise it
			// gains one step.
			if (PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_YOUCAMEBACK) >= 1.0f)
			{
				PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_YOUCAMEBACK);
			}
			else
			{
				PlayServiceManager.ACH_UpdateAchievementIncremental(PlayServiceManager.ACH_YOUCAMEBACK, 1);
			}
		}

		if (Application.loadedLevelName == "HelpScene")
		{
			  PlayServiceManager.ACH_UpdateAchievementIncremental(PlayServiceManager.ACH_INSTRUCTIONS, 1);
		}

		// Menu and help scenes stop here, so they build no sections and add nothing to the play
		// count.
		if (Application.loadedLevelName == "StartScreen" || Application.loadedLevelName == "HelpScene" || Application.loadedLevelName == "HelpSceneInline")
		{
			return;
		}

		if (PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_INSTRUCTIONS) == 0.0f)
		{
			  PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_INSTRUCTIONS);
		}

		// GameOver uses this count to choose between an interstitial and a banner ad.
		_playCount = SaveGameManager.IncrementPlayCount();

		_setups = new List<GameObject>();
		// Int Random.Range excludes its upper bound, so Count lets any entry of each group be
		// chosen. The three sections start at z -20, 300 and 620, 320 apart, the same spacing the
		// recycler in Update uses.
		_setups.Add((GameObject) Instantiate(_setupsGroup1[UnityEngine.Random.Range(0, _setupsGroup1.Count)], new Vector3(0,0,-20), Quaternion.identity));
		_setupsCount++;
		_setups.Add((GameObject) Instantiate(_setupsGroup2[UnityEngine.Random.Range(0, _setupsGroup2.Count)], new Vector3(0,0,300), Quaternion.identity));
		_setupsCount++;
		_setups.Add((GameObject) Instantiate(_setupsGroup3[UnityEngine.Random.Range(0, _setupsGroup3.Count)], new Vector3(0,0,620), Quaternion.identity));
		_setupsCount++;
	}
	bool _start = false;
	bool _fadeDone = false;

	public void SpawnPlayer()
	{
		// The player starts 40 units behind the origin, and MovePlayerToStart then brings it to z
		// = 0.
		Instantiate(_player, new Vector3(0,0,-40), Quaternion.identity);
	}

	public void StartMoving()
	{
		_start = true;
	}

	bool _playerSpawnDone = false;
	float lerp;
	float startSpeed;
	Vector3 _camStartPos;
	bool _startCamMove;
	bool _deadPlayer = false;
	public void StartCameraMotion()
	{
		_startCamMove = true;
	}

	void MovePlayerToStart()
	{
		if (_playerSpawnDone || GameState.GetPlayer() == null) 
			return;

		// Lerp with t = deltaTime covers a fraction of the remaining gap each frame, so the player
		// only approaches zero; it is snapped there once it passes -0.1. At 60 fps, the first step
		// from z -40 is about 0.67 units.
		if (GameState.GetPlayer().transform.root.position.z < -0.1f)
		{
			GameState.GetPlayer().transform.root.position = Vector3.Lerp(GameState.GetPlayer().transform.root.position, Vector3.zero, Time.deltaTime);
		}
		else
		{
			_playerSpawnDone = true;
			GameState.GetPlayer().transform.root.position = Vector3.zero;
		}
	}

	void StartMovingCamera()
	{
		if (!_startCamMove)
			return;

		// This uses the same approach-then-snap pattern as the player, at half the rate, with a
		// 0.1-unit snap radius.
		if (Vector3.Distance(Camera.main.transform.position, _camStartPos) > 0.1f)
		{
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, _camStartPos, Time.deltaTime * 0.5f);
		}
		else
		{
			Camera.main.transform.position = _camStartPos;
			_startCamMove = false;
		}
	}

	void Update()
	{
		if (Application.loadedLevelName == "StartScreen" || Application.loadedLevelName == "HelpScene" || Application.loadedLevelName == "HelpSceneInline")
			return;

		MovePlayerToStart();
		StartMovingCamera();
		FadeGradient();
		
		if (!_start)
			return;

		// lerp grows by deltaTime each frame, so the ramp takes about one second. Because
		// Mathf.Lerp clamps t, values from 1 to 1.1 already give startSpeed. For example, with
		// startSpeed 40 and lerp at 0.5, the speed is 20.
		if (lerp < 1.1f)
		{
			_gameSpeed = Mathf.Lerp(0, startSpeed, lerp);
			lerp += Time.deltaTime;
		}
		else if (!_deadPlayer && _gameSpeed != startSpeed)
		{
			_gameSpeed = startSpeed;
		}

		EvaluateDistanceForDifficulty();

		foreach(GameObject g in _setups)
		{
			// Sections are created with identity rotation, so this local translate moves them
			// along world -z.
			g.transform.Translate(new Vector3(0,0, -(_gameSpeed * Time.deltaTime)));

			if (g.transform.position.z < -350.1f)
			{
				// The break that follows is required because continuing a List foreach after
				// Remove throws. In the frame a section is recycled, sections later in the list
				// skip their move.
				_setups.Remove(g);
				Destroy(g);
				// The new section goes 320 ahead of _setups[1], which after the removal is the
				// furthest section. That index assumes exactly three sections live (sized by
				// Init). Random.Range with ints excludes the max, so Count lets any prefab be
				// picked, and a one-item list always yields index 0.
				GameObject newSection = (GameObject) Instantiate(_spawnSetups[UnityEngine.Random.Range(0, _spawnSetups.Count)], new Vector3(0,0, 320 + _setups[1].transform.position.z), Quaternion.identity);
				Setups setup = newSection.GetComponent<Setups>();
				// For procedural sections, GameState chooses which tunnel piece the new section
				// shows.
				if (setup._procedural)
				{
					setup._tunnelSection = GameState.WhatTunnelShouldISpawn();
				}
				_setupsCount++;
				_setups.Add(newSection);
				break;
			}
		}

		// This runs after the sections move, so the decayed speed is the one added to the
		// distances below.
		DeadPlayer();

		_distanceTraveled += _gameSpeed * Time.deltaTime;
		_distanceNoDamage += _gameSpeed * Time.deltaTime;

		if (GameState.GetPlayer().GetHP() <= 10)
		{
			_pressureDistance += _gameSpeed * Time.deltaTime;
		}
		else if (_pressureDistance != 0)
		{
			_pressureDistance = 0;
		}

		// These unlocks are reached on every frame once their threshold is passed, not just the
		// first time.
		if (_distanceNoDamage >= 5000)
		{
			PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_NOPROBLEM);
		}

		if (GetDistanceTraveled() > 10000)
		{
			PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_NOTBAD);
		}

		if (GetDistanceTraveled() > 25000)
		{
			PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_IMPOSSIBLE);
		}

		if (_pressureDistance >= 1000)
		{
			PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_UNDERPRESSURE);
		}
		
	}

	void FadeGradient()
	{
		if (_fadeDone)
			return;

		// If the camera has no child named Gradient, the fade is skipped and the lookup is retried
		// each frame.
		if (!Camera.main.transform.FindChild("Gradient"))
			return;

		Renderer renderer = Camera.main.transform.FindChild("Gradient").transform.GetComponent<Renderer>();

		// Alpha eases toward zero at deltaTime * 0.5. Below 0.1 it is set to clear and the
		// renderer is disabled, and _fadeDone stops further lookups.
		if (renderer.material.color.a > 0.1f)
		{
			renderer.material.color = Color.Lerp(renderer.material.color, new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0.0f), Time.deltaTime * 0.5f);
		}
		else
		{
			_fadeDone = true;
			renderer.material.color = Color.clear;
			renderer.enabled = false;
		}
	}

	/// <summary>
	/// The bands use strict comparisons, so a distance exactly on a boundary changes nothing. Below
	/// dif2Distance, the difficulty stays at the 1 set by Init. Each band only sets and prints when
	/// the value differs, so a change is logged once.
	/// </summary>
	void EvaluateDistanceForDifficulty()
	{
		if (_distanceTraveled > GameState.DIFFDISTANCE.dif2Distance && _distanceTraveled < GameState.DIFFDISTANCE.dif3Distance)
		{
			if (GameState.GetDifficulty() != 2)
			{
				GameState.SetDifficulty(2);
				print("Difficulty: " + GameState.GetDifficulty());
			}
		}
		else if (_distanceTraveled > GameState.DIFFDISTANCE.dif3Distance && _distanceTraveled < GameState.DIFFDISTANCE.dif4Distance)
		{
			if (GameState.GetDifficulty() != 3)
			{
				GameState.SetDifficulty(3);
				print("Difficulty: " + GameState.GetDifficulty());
			}
		}
		else if (_distanceTraveled > GameState.DIFFDISTANCE.dif4Distance && _distanceTraveled < GameState.DIFFDISTANCE.dif5Distance)
		{
			if (GameState.GetDifficulty() != 4)
			{
				GameState.SetDifficulty(4);
				print("Difficulty: " + GameState.GetDifficulty());
			}

		}
		else if (_distanceTraveled > GameState.DIFFDISTANCE.dif5Distance)
		{
			if(GameState.GetDifficulty() != 5)
			{
				GameState.SetDifficulty(5);
				print("Difficulty: " + GameState.GetDifficulty());
			}
		}
	}

	public float GetDistanceTraveled()
	{
		return _distanceTraveled;
	}

	public void PlayerDies()
	{
		GameState.GetPlayer().DestroyPlayer();
		_deadPlayer = true;
	}

	void DeadPlayer()
	{
		if (!_deadPlayer)
			return;

		// Each frame multiplies the speed by about 1 - 2 * deltaTime. At 60 fps, going from 40 to
		// below 0.1 takes about three seconds.
		_gameSpeed = Mathf.Lerp(_gameSpeed, 0, Time.deltaTime * 2);

		Time.timeScale = 1.0f;

        _tolerance.ChangeTolerance();

		// GameOver runs on every frame from here on, which keeps the fade going while its one-shot
		// block runs once.
		if (_gameSpeed < 0.1f)
		{
			GameOver();
		}
	}

	bool _gameOverOneShot = false;
	int _playCount = 0;
	void GameOver()
	{
		// Fade to black
		Renderer renderer = Camera.main.transform.FindChild("Gradient").transform.GetComponent<Renderer>();

		if (!renderer.enabled)
			renderer.enabled = true;

		// Alpha eases toward 1 at deltaTime * 2, with no snap at the end.
		if (renderer.material.color.a < 0.99f)
		{
			renderer.material.color = Color.Lerp(renderer.material.color, new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 1.0f), Time.deltaTime * 2.0f);
		}

		if (_gameOverOneShot)
			return;

		Time.timeScale = 1.0f;
		GameState.GetMainUI().GameOver();

		// Plays 5, 10, 15 and so on get an interstitial after hiding the banner; every other play
		// shows the banner.
		if (_playCount % 5 == 0)
		{
			ManageAdMob.HideAds();
			ManageAdMob.ShowInterstitial();
		
			PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_INTERSTITIAL);
		}
		else
		{
			ManageAdMob.ShowAds();
		}

		_gameOverOneShot = true;
	}

	public int GetCollectables()
	{
		return _collectablesCounter;
	}

	public void AddCollectable()
	{
		_collectablesCounter++;
	}

	public void SpawnFlyingTurret(FlyingSpawnLocations location, bool killAll)
	{
		if (killAll)
		{
			// Each tracked turret is told to fly away, but the list keeps its entries.
			foreach(GameObject g in _flyingTurrets)
			{
				g.GetComponent<FlyingTurretPositioning>().FlyAway();
			}
		}

		// The integer overload of Random.Range gives a z from 20 to 59. This runs before any
		// f.start position is read.
		_flyingSpawnerParent.transform.position = new Vector3(0, 0, UnityEngine.Random.Range(20, 60));

		// If no spawner matches the location, nothing is spawned or added to _flyingTurrets.
		GameObject flyingTurret = null;

		foreach (FlyingSpawners f in _flyingSpawners)
		{
			if (f.location == location)
			{
				flyingTurret = (GameObject) Instantiate(_flyingTurretPrefab, f.start.position, f.start.rotation);
				flyingTurret.GetComponent<FlyingTurretPositioning>().startTransform = f.start;
				flyingTurret.GetComponent<FlyingTurretPositioning>().targetTransform = f.end;				
				break;
			}
		}

		if (flyingTurret != null)
			_flyingTurrets.Add(flyingTurret);
	}

	// Setups Spawn Delay
	public bool SpawnDelay()
	{
		// Becomes true once a fourth section has been instantiated, which happens on the first
		// recycle.
		if (_setupsCount > 3)
		{
			return true;
		}
		return false;
	}

	public SoundManager GetSoundManager()
	{
		return _soundManagerInstance;
	}

	public int GetCollectableCount()
	{
		return _collectablesCounter;
	}

	public int GetTurretsDestroyedCount()
	{
		return _turretsDestroyedCount;
	}

	public void IncrementTurretsDestroyedCount()
	{
		_turretsDestroyedCount++;
	}

	public void ResetDamageNoDistance()
	{
		_distanceNoDamage = 0;
	}
}
