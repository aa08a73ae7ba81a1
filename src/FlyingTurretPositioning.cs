using UnityEngine;

/// <summary>
/// Moves a turret from startTransform toward targetTransform for _lifeTime seconds, sends it back,
/// then removes it one second later.
/// </summary>
public class FlyingTurretPositioning : MonoBehaviour {

	public Transform startTransform;  
	public Transform targetTransform; 
	private float _lifeTime = 5.0f;
	
	private float _bornTime;

	private float _flyAwayLerp;
	private float _flyInLerp;
	bool _forceAway;

	public bool _arrived;
	
	// Use this for initialization
	void Start () {
		_bornTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Removal has to come first: past _bornTime + 6 seconds the object leaves the scene list
		// and is destroyed, whether or not FlyAway was called.
		if(Time.time > _bornTime + _lifeTime + 1)
		{
			// Removing it from the scene's list before Destroy keeps the list from holding a
			// destroyed object.
			GameState.GetScene()._flyingTurrets.Remove(this.gameObject);
			Destroy(this.gameObject);
		}
		else if(Time.time > _bornTime + _lifeTime || _forceAway)
		{
			// Lerp clamps t at 1, so each leg takes about one second and then holds at its end
			// point.
			_flyAwayLerp += Time.deltaTime;
			transform.position = Vector3.Lerp(targetTransform.position, startTransform.position, _flyAwayLerp);
		}
		else
		{
			_flyInLerp += Time.deltaTime;
			transform.position = Vector3.Lerp(startTransform.position, targetTransform.position, _flyInLerp);
		}
		
		// _arrived means within 1 unit of the target. It clears again once the turret moves away.
		if(Vector3.Distance(transform.position, targetTransform.position) < 1)
		{
			if(!_arrived)
			{
				_arrived = true;
			}

		}
		else
		{
			if(_arrived)
			{
				_arrived = false;
			}
		}
	}

	/// <summary>
	/// Starts the outbound leg on the next frame, from where the inbound leg has got to. Calling
	/// it again has no further effect.
	/// </summary>
	public void FlyAway()
	{
		_flyAwayLerp = Mathf.Max(_flyAwayLerp, 1 - _flyInLerp);
		_forceAway = true;
	}
}
