/*
 * Enemy turret that aims at the player's nmeTarget, fires bullets at fixed intervals and dies
 * after taking enough bullet hits. Update eases the head's yaw and the cannon's pitch toward the
 * target, clamps the pitch, and calls Shoot unless the turret only tracks. Shoot fires only inside
 * a z window, and a flying turret also waits until its positioning component reports arrival.
 * Bullet collisions lead to HitTurret. When hp runs out, BlowMeUp updates the scene count and the
 * achievements, plays sounds, spawns shrapnel and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Turret : MonoBehaviour
{
	public Transform _turretTop;
	public Transform _turretBottom;
	public Transform _turretCannon;
	public Transform _bulletSpawnLocation;
	public GameObject _basicBullet;
	public GameObject _impactFX;
	/// <summary>
	/// Filled lazily from the player when null.
	/// </summary>
	public Transform _target;
	public List<GameObject> _shrapnel;
	public bool _flying;
	public bool _trackOnly;
	//Sounds
	public AudioClip _shootSound;
	public AudioClip _destroySound1;
	public AudioClip _destroySound2;
	public AudioClip _ambientSound;
	public AudioClip _spawnSound;

	/// <summary>
	/// With the default of 1, the first bullet hit destroys the turret.
	/// </summary>
	public int _hp = 1;
	private Vector3 _targetVector;

	/// <summary>
	/// Cannon pitch limits in Euler degrees: 40 on one side of level, and 320 (that is, -40) on the
	/// other.
	/// </summary>
	private float maxX = 320f;
	private float minX = 40f;

	private AudioSource _myAudiosource;

	private float _lastShotTaken;
	/// <summary>
	/// Seconds between shots.
	/// </summary>
	private float _shotInterval = 1f;

	// Use this for initialization
	void Start ()
	{
		if(transform.GetComponent<AudioSource>())
		{
			_myAudiosource = transform.GetComponent<AudioSource>();
			_myAudiosource.volume = SoundManager.SOUNDFXVOLUME;
		}

		if(_ambientSound)
		{
			_myAudiosource.clip = _ambientSound;
			_myAudiosource.Play();
		}

		if(_spawnSound)
		{
			_myAudiosource.PlayOneShot(_spawnSound);
		}
	}
	
	void Update ()
	{  
		//if we don't have a target, get one
		if(_target == null)
		{
			// With no player yet, the target stays null and the lookup is retried next frame.
			if(!GameState.GetPlayer())
				return;

			_target = GameState.GetPlayer().nmeTarget;
		}

		_targetVector = _target.position - transform.position;

		// The blend fraction is deltaTime; at 60 fps each frame covers about 1/60 of the remaining
		// gap, so the head eases toward the target. The next line then drops the pitch and roll
		// and keeps only the yaw.
		_turretTop.forward = Vector3.Lerp(_turretTop.forward, _targetVector, Time.deltaTime*1f);
		_turretTop.localEulerAngles = new Vector3(0, _turretTop.localEulerAngles.y, 0);

		_turretCannon.forward = Vector3.Lerp(_turretCannon.forward, _targetVector, Time.deltaTime*1f);
		// Example: x = 300 is below 320, so it snaps to 320; x = 50 snaps to 40. Angles within
		// 320–360 or 0–40 are left as they are.
		if(_turretCannon.localEulerAngles.x > 180)
		{
			//320
			if(_turretCannon.localEulerAngles.x < maxX)
			    _turretCannon.localEulerAngles = new Vector3(maxX, 0, 0);
		}
		else if(_turretCannon.localEulerAngles.x < 180)
		{
			//40
			if(_turretCannon.localEulerAngles.x > minX)
			    _turretCannon.localEulerAngles = new Vector3(minX, 0, 0);
		}
		else
		{
			// Reached only when x is exactly 180.
			_turretCannon.localEulerAngles = new Vector3(_turretCannon.localEulerAngles.x, 0, 0);
		}	

		//rotate flying turrets
		if(_flying)
		{
			// Spins the base at 20 degrees per second.
			_turretBottom.Rotate(Vector3.up * Time.deltaTime * 20);
		}

		// Track-only turrets aim without firing.
		if(!_trackOnly)
		{
			Shoot();
		}
	}
	
	void Shoot()
	{
		// Fires only while z lies between 20 and 160 inclusive.
		if(transform.position.z < 20)
			return;

		if(transform.position.z > 160)
			return;

		if(_flying)
		{
			// Flying turrets need a FlyingTurretPositioning component and hold fire until it sets
			// _arrived.
			if(!GetComponent<FlyingTurretPositioning>()._arrived)
				return;
		}

		// Example: after a shot at time 3.0, the next one fires on the first frame past 4.0.
		if(Time.time > _lastShotTaken + _shotInterval)
		{
			//spawn bullet
			GameObject bullet = Instantiate(_basicBullet, _turretCannon.position, _turretCannon.rotation) as GameObject;
			// Gives the bullet its spawn transform and marks it as an enemy shot.
			bullet.GetComponent<Bullet>()._bulletSpawnTrans = _bulletSpawnLocation.transform;
			bullet.GetComponent<Bullet>()._isNMEShot = true;

			_lastShotTaken = Time.time;
			_myAudiosource.PlayOneShot(_shootSound);
		}

	}
	
	void OnTriggerEnter(Collider col)
	{
		// The tag compare ignores case, so "bullet" also matches.
		if(col.transform.tag.Equals("Bullet", System.StringComparison.OrdinalIgnoreCase))
		{
			// The incoming bullet explodes, then the turret takes one point of damage.
			col.transform.GetComponent<Bullet>().Explode(true);
			HitTurret();
		}
	}
	
	void HitTurret()
	{
		// Every hit spawns an impact effect; on the killing hit, BlowMeUp spawns a second one.
		_hp -= 1;
		//hit effect
		Instantiate(_impactFX, transform.position, Quaternion.identity);

		if(_hp <= 0)
		{
			BlowMeUp();
		}

	}
	
	void BlowMeUp()
	{
		//hit effect
		Instantiate(_impactFX, transform.position, Quaternion.identity);

		//scene keeps track of turrets destroyed
		GameState.GetScene().IncrementTurretsDestroyedCount();

		if(_flying)
		{
			// Any flying kill unlocks ACH_INHOVER. Example: a saved count of 10 gives 11 > 10 and
			// unlocks ACH_INTHESKY, while 9 gives 10 and does not.
			PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_INHOVER);
			// The +1 adds this kill to the saved count, which is then saved. Flying kills unlock
			// ACH_INTHESKY once the sum passes 10, ground kills ACH_TURRETS once it passes 50.
			if(PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_INTHESKY) + 1 > 10)
			{
				PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_INTHESKY);
			}
			// The increment comes after the check, so the check reads the count from before this
			// kill.
			PlayServiceManager.ACH_UpdateAchievementIncremental(PlayServiceManager.ACH_INTHESKY, 1);
		}
		else
		{
			// Any ground kill unlocks ACH_PEWPEWPEW; ACH_TURRETS uses the same
			// check-then-increment order with a limit of 50.
			PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_PEWPEWPEW);
			if(PlayServiceManager.ACH_CheckAchievement(PlayServiceManager.ACH_TURRETS) + 1 > 50)
			{
				PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_TURRETS);
			}
			PlayServiceManager.ACH_UpdateAchievementIncremental(PlayServiceManager.ACH_TURRETS, 1);
		}

		// Played on the game's effects source, which outlives this turret.
		SoundManager.PlayOneShot(_destroySound1);
		SoundManager.PlayOneShot(_destroySound2);

		//explode body parts
		foreach(GameObject _bodyPart in _shrapnel)
		{
			// Parts whose name contains "Top" spawn 2 units higher than the body.
			if(_bodyPart.name.Contains("Top"))
			{
				GameObject shrapnel = Instantiate(_bodyPart, transform.position, Quaternion.identity) as GameObject;
				shrapnel.GetComponent<Shrapnel>()._spawnPosition = new Vector3(transform.position.x, transform.position.y + 2, transform.position.z);
			}
			else
			{
				GameObject shrapnel = Instantiate(_bodyPart, transform.position, Quaternion.identity) as GameObject;
				shrapnel.GetComponent<Shrapnel>()._spawnPosition = transform.position;
			}
		}
		
		if(_flying)
		{
			// Flying turrets leave the scene's _flyingTurrets list before the object is destroyed.
			GameState.GetScene()._flyingTurrets.Remove(gameObject);
		}
		
		//kill
		Destroy(gameObject);
	}
}
