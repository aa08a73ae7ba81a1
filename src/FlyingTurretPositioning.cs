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

	private float _lerpTimer1;
	private float _lerpTimer2;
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
			_lerpTimer1 += Time.deltaTime;
			transform.position = Vector3.Lerp(targetTransform.position, startTransform.position, _lerpTimer1);
		}
		else
		{
			_lerpTimer2 += Time.deltaTime;
			transform.position = Vector3.Lerp(startTransform.position, targetTransform.position, _lerpTimer2);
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
		_lerpTimer1 = Mathf.Max(_lerpTimer1, 1 - _lerpTimer2);
		_forceAway = true;
	}
}
