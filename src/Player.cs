/*
 * Drives the player's ship. Keyboard keys and touch gestures both feed the same actions: stepping
 * left or right, jumping, speeding the fall, and shooting. Each frame, Update eases the parent
 * object's rotation toward a target angle and points gravity down along the ship. It also runs the
 * jump, which slows time and sound while airborne, and drains fuel on a timer. Trigger callbacks
 * handle beam landings, blockers, pickups and enemy shots. Health and fuel changes are checked
 * against zero, which hands death off to the scene.
 */
using UnityEngine;
using Vectrosity;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviour {
	
	public int _hp = 100;
	public int _fuel = 100;
	public GameObject playerActual;
	public GameObject _basicBullet, _bullSpawnLocation, _impactSpawnLocation, _goodLandingFX, _badLandingFX;
	public Color _goodLandingColor, _hitColor, _defaultColor;
	public Transform nmeTarget;
	public List <GameObject> _shrapnel;
	public GameObject _dieVFX;
	
	// Sounds
	public List<AudioClip> _takeDamageSounds;
	public AudioClip _shootSound, _repairSound, _fuelPickupSound, _alarmSound, _moveSound, _redLanding, _greenLanding, _playerDie1, _playerDie2, _impactNMEShot1, _impactNMEShot2;
	
	//Private Variables
	private float _lateralMoveSpeed = 10f;
	/// <summary>
	/// Built once in Start from the scene's player line data and drawn on playerActual.
	/// </summary>
	private VectorLine _myLine;
	private GameObject _playerParent;
	private float _lastTimeHit;
	/// <summary>
	/// Z angle that the parent rotates toward. Each side step changes it by 45, so two right steps
	/// from 0 give 90.
	/// </summary>
	private float _targetAngle;
	/// <summary>
	/// _jumped is true from jump start until the ship sinks below local y -5.
	/// </summary>
	private bool _arrived = true, _jumped;
	private float _jumpspeed = 15f;
	/// <summary>
	/// Set with _jumped but cleared only by a landing on a beam. This makes each jump produce at
	/// most one landing effect.
	/// </summary>
	private bool _hasJumped;
	private int _bulletTypeIndex;
	private float _lastShotTaken;
	private float _shotInterval = 0.01f;
	/// <summary>
	/// Lerp factor shared by the ease into slow time and the ease back out. JumpInitiate and
	/// touchdown reset it to 0.
	/// </summary>
	private float _timeScaleLerp;
	private float _lastTimeColorChange;
	private bool _colorSwitched;
	private float _startMusicVol;
	
	
	/// <summary>
	/// Fuel drains by 1 each lastFuelInterval seconds of scaled time, on top of the 1 that each
	/// move costs.
	/// </summary>
	private float lastFuelUsedTime, lastFuelInterval = 0.75f;
	private float _airTime;
	
	void Start(){
		// player parent is the object buy which the player will is moved around the  landscape
		
		GameState.SetPlayer(this);
		// get a refernace to the camera and set its target to the CameraTaget child object
		Camera.main.transform.GetComponent<ChaseCam>()._camTarget = transform.FindChild("CamTarget");
		// Rotating this parent, not the ship itself, is what moves the player around the
		// landscape.
		_playerParent = transform.parent.gameObject;
		
		Scene.Lines playerLine = GameState.GetScene()._playerLine;
		_myLine = DrawShape.BuildBeams(playerLine.byteArray, playerActual, playerLine.Material, playerLine.name, playerLine.color, playerLine.size);
		_startMusicVol = SoundManager.MUSICVOLUME;
	}
	
	/// <summary>
	/// Each handler added here is removed in UnsubscribeEvent. OnDisable and OnDestroy both call
	/// it, so disabling the root in DestroyPlayer also detaches the handlers.
	/// </summary>
	void OnEnable() {
		// Subscribe to all the events. EasyTouch.On_XXXX => Means "EasyTouch.On_SimpleTap" , "EasyTouch.On_DragStart", "EasyTouch.On_Drag", for example.
		EasyTouch.On_SwipeStart += On_SwipeStart ;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	private void OnDisable(){
		UnsubscribeEvent();
	}
	
	private void OnDestroy(){
		UnsubscribeEvent();
	}
	
	private void UnsubscribeEvent(){
		// Since this object is destroyed when you load a new scene, you must unsubscribe the events.
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	#region Mobile Touch Detections
	
	private void On_SwipeStart(Gesture gesture){
	}
	
	private void On_Swipe(Gesture gesture){
	
	}
	private void On_SwipeEnd(Gesture gesture){
		switch (gesture.swipe){
		case EasyTouch.SwipeType.Left:
			MoveLeft();
			break;
		case EasyTouch.SwipeType.Right:
			MoveRight();
			break;
		case EasyTouch.SwipeType.Up:
			JumpInitiate();
			break;
		case EasyTouch.SwipeType.Down:
				DownAccel();
			break;
		}
	}
	
	private void On_SimpleTap(Gesture gesture){
		Shoot();
	}
	
	#endregion
	
	private void MoveLeft(){
		if(!_arrived)
			return;
		_targetAngle -=45;
		// Zeroing the hit time lets OnTriggerStay deal damage on the next check if the new
		// position is an off beam, without waiting for the 0.5 s delay.
		_lastTimeHit = 0;
		_fuel--;
		SoundManager.PlayOneShot(_moveSound);
	}
	private void MoveRight(){
		if(!_arrived)
			return;
		_targetAngle +=45;
		_lastTimeHit = 0;
		_fuel--;
		SoundManager.PlayOneShot(_moveSound);
	}
	
	private void SetGravity(){
		// Gravity is 9.8 along the ship's local down. It is rewritten only when it differs by more
		// than 0.1, so it follows the parent as it rotates.
		if(Vector3.Distance(-transform.up.normalized * 9.8f, Physics.gravity) > 0.1f){
			Physics.gravity = -transform.up.normalized * 9.8f;
		}
	}
	private void Jump(){
		
		if(!_jumped){
			// On the ground the ship is pinned to local y -5. Time scale and both volumes ease
			// back from slow-motion values, and the factor rises 2 per second. Mathf.Lerp clamps
			// the factor, so time scale lands exactly on 1 and the easing stops.
			if(transform.localPosition.y != -5)
				transform.localPosition = new Vector3(0,-5,0);
			
			if(Time.timeScale != 1){
				Time.timeScale = Mathf.Lerp(0.25f, 1, _timeScaleLerp);
				SoundManager.SetVolume(SoundManager.AUDIOSOURCEMUSIC,Mathf.Lerp(0.01f, _startMusicVol, _timeScaleLerp));
				SoundManager.SetVolume(SoundManager.AUDIOSOURCESFX,Mathf.Lerp(0.25f, 1, _timeScaleLerp));
				_timeScaleLerp += Time.deltaTime * 2f;
			}
			
		} else {
			
			// Airborne: time eases toward 0.25 while the ship moves under a hand-rolled gravity of
			// 30 per second squared. For example, starting at speed 16, it peaks after about 0.53
			// s of game time and falls back past -5 after about 1.07 s. Because deltaTime is
			// scaled, this takes longer in real time.
			if(Time.timeScale != 0.25f){
				Time.timeScale = Mathf.Lerp(1f, 0.25f, _timeScaleLerp);
				SoundManager.SetVolume(SoundManager.AUDIOSOURCEMUSIC,Mathf.Lerp(_startMusicVol, 0.01f, _timeScaleLerp));
				SoundManager.SetVolume(SoundManager.AUDIOSOURCESFX,Mathf.Lerp(1, 0.25f, _timeScaleLerp));
				_timeScaleLerp += Time.deltaTime * 1.5f;
			}
			
			if(transform.localPosition.y >= -5){
				_jumpspeed -= 30 * Time.deltaTime;
				transform.Translate(Vector3.up * _jumpspeed * Time.deltaTime,Space.Self);
				_airTime += Time.deltaTime;
			} else {
				// Dropping below -5 ends the jump. The next frame's grounded branch snaps y back
				// to -5.
				_jumped = false;
				// Restarts the lerp factor, so time and volume ease back up from the landing.
				_timeScaleLerp = 0;
			}
		}
		
	}
	
	private void JumpInitiate(){
		if(!_jumped){
			SoundManager.PlayOneShot(_moveSound);
			_jumped = true;
			_jumpspeed = 16;
			_timeScaleLerp = 0;
			_hasJumped = true;
			_fuel--;
		}
	}
	
	private void DownAccel(){
		SoundManager.PlayOneShot(_moveSound);
		// Only the airborne branch of Jump reads _jumpspeed, so this speeds a fall in progress.
		// JumpInitiate resets the speed to 16 on the next jump.
		_jumpspeed -= 16;
		_fuel--;
	}
	
	private void Shoot(){
		if(Time.time > _lastShotTaken + _shotInterval){
			// The bullet spawns at a fixed world point with the ship's rotation. It then receives
			// the spawn transform it should use.
			GameObject newBullet = (GameObject)Instantiate(_basicBullet, new Vector3(0,20,0), transform.rotation);
			
			newBullet.GetComponent<Bullet>()._bulletSpawnTrans = _bullSpawnLocation.transform;
			_lastShotTaken = Time.time;
			SoundManager.PlayOneShot(_shootSound);
		}
	}
	

	
	
	void Update () {
		
		if(Input.GetKeyUp(KeyCode.LeftArrow)){
			MoveLeft();
		}
		if(Input.GetKeyUp(KeyCode.RightArrow)){
			MoveRight();
		}
		if(Input.GetKeyUp(KeyCode.UpArrow)){
			JumpInitiate();
		}
		if(Input.GetKeyUp(KeyCode.Space)){
			Shoot();
		}
		if(Input.GetKeyUp(KeyCode.DownArrow)){
			DownAccel();
		}
		if(Input.GetKeyUp(KeyCode.D)){
			_hp = 0;
			EvaluateHP();
		}
		// Eased at 10 times deltaTime per frame, so the rotation approaches the target angle
		// without reaching it in a fixed time.
		_playerParent.transform.rotation = Quaternion.Lerp(_playerParent.transform.rotation, Quaternion.Euler(0,0,_targetAngle),Time.deltaTime * _lateralMoveSpeed );
		
		SetGravity();
		Jump();
		UsedFuel();
	}
	
	void UsedFuel(){
		if(Time.time > lastFuelInterval + lastFuelUsedTime){
			_fuel--;
			lastFuelUsedTime = Time.time;
			EvaluateFuel();
		}
	}
	
	void OnTriggerEnter(Collider col){
		if(_hasJumped && col.transform.tag.Equals("Beam", StringComparison.OrdinalIgnoreCase)){
			// The -4.9 tolerance matches the -5 that Jump pins the ship to, so only touching down
			// counts, not passing through while airborne.
			if(transform.localPosition.y < -4.9f){
				_hasJumped = false;
				
				// did we hit a closed beam or an open beam ??
				if(col.transform.GetComponent<BeamState>()._beamOn){
					
					Instantiate(_goodLandingFX, _impactSpawnLocation.transform.position, _impactSpawnLocation.transform.rotation);
					SoundManager.PlayOneShot(_greenLanding);
				} else {
					SoundManager.PlayOneShot(_redLanding);
				}
			}
		}
		if(col.transform.tag.Equals("Blocker", StringComparison.OrdinalIgnoreCase)){
			HitPlayer();
		}
		if(col.transform.tag.Equals("Collectable", StringComparison.OrdinalIgnoreCase)){
				GameState.GetScene()._collectablesCounter++;
			col.transform.GetComponent<Collectable>().Collected();
			if(col.transform.GetComponent<Collectable>()._collectableType == Collectable.CollectableType.Repair){
				SoundManager.PlayOneShot(_repairSound);
			} else if(col.transform.GetComponent<Collectable>()._collectableType == Collectable.CollectableType.Fuel) {
				SoundManager.PlayOneShot(_fuelPickupSound);
			}
		}
		if(col.transform.tag.Equals("NMEBullet", StringComparison.OrdinalIgnoreCase)){
				col.transform.GetComponent<Bullet>().Explode(true);
				HitPlayer();
			// The check runs after HitPlayer has subtracted 10, so being left at 10 health or less
			// unlocks the achievement.
			if(_hp <= 10)
				PlayServiceManager.UnlockAchievement(PlayServiceManager.ACH_MAVRICK);
			SoundManager.PlayOneShot(_impactNMEShot1);	
			SoundManager.PlayOneShot(_impactNMEShot2);
		}
	}
	
	void OnTriggerStay (Collider col){
		// if the beam is off and were on it...loose the damage
		if(col.transform.tag.Equals("Beam", StringComparison.OrdinalIgnoreCase)){
			
			// Only while grounded on a beam that is off. Damage then repeats at most every 0.5 s.
			if(transform.localPosition.y < -4.9f){
				if(col.transform.GetComponent<BeamState>()._beamOn)
					return;
				// this delay meant for a greater hit timer when he gets hit so as to lose more damage per hit. 
				if(Time.time > _lastTimeHit + 0.5f)
					HitPlayer();
			}
		}
	}
	
	void HitPlayer(){
		GameState.GetScene().ResetDamageNoDistance();
		// Health drops in steps of 10 from 100. This lets it reach exactly 0, which EvaluateHP
		// tests for.
		_hp-=10;
		_lastTimeHit = Time.time;
		playerActual.transform.animation.Stop();
		playerActual.transform.animation.Play("Ship_Hit");
		playerActual.transform.animation.PlayQueued("Ship_idle");

		
		Instantiate(_badLandingFX, _impactSpawnLocation.transform.position, _impactSpawnLocation.transform.rotation);
		// Random.Range with int arguments excludes the upper bound, so the index stays within the
		// list.
		SoundManager.PlayOneShot(_takeDamageSounds[UnityEngine.Random.Range(0,_takeDamageSounds.Count)]);
		EvaluateHP();
	}
	
	void EvaluateHP(){
		// The alarm plays at 20 and 10 health.
		if(_hp <= 20 && _hp > 0){
			SoundManager.PlayOneShot(_alarmSound);
		}
		if(_hp == 0){
			GameState.GetScene().PlayerDies();
		}
	}
	void EvaluateFuel(){
		// Moves subtract fuel without this check, so fuel can dip below 0 until the next timed
		// drain. That drain clamps it to 0 and ends the run.
		if(_fuel <= 0){
			_fuel = 0;
			GameState.GetScene().PlayerDies();
		}
		// While fuel is at 5 or below, each timed drain also plays a damage sound.
		if(_fuel <= 5){
			SoundManager.PlayOneShot(_takeDamageSounds[UnityEngine.Random.Range(0,_takeDamageSounds.Count)]);
		}
	}
	
	public void DestroyPlayer(){
		
		foreach(GameObject shrapnel in _shrapnel){
			GameObject newShrapnel = (GameObject)Instantiate(shrapnel, transform.position, Quaternion.identity);
			newShrapnel.GetComponent<Shrapnel>()._spawnPosition = transform.position;
		}
		
		SoundManager.PlayOneShot(_playerDie1);
		SoundManager.PlayOneShot(_playerDie2);
		Instantiate(_dieVFX, transform.position, transform.rotation);
		
		// Deactivating the root also triggers OnDisable, which unsubscribes the touch handlers.
		transform.root.gameObject.SetActive(false);
	}
	
	void Died(){
		print("Player died");
	}
	
	public float GetHP(){
		return _hp;
	}
	public int GetFuel(){
		return _fuel;
	}
	/// <summary>
	/// Pickups can add any amount, but fuel is capped at 100.
	/// </summary>
	public void AddFuel(int f){
		_fuel = _fuel + f;
		if(_fuel > 100)
			_fuel = 100;
	}
	
	/// <summary>
	/// Health is capped at 100, the same as its starting value.
	/// </summary>
	public void AddHp(int hp){
		_hp +=hp;
		if(_hp > 100)
			_hp = 100;
	}
	
	public float GetAirTime(){
		return _airTime;
	}
}
