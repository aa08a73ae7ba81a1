using UnityEngine;

/// <summary>
/// A shot: it starts at its spawn transform, flies along that transform's forward and is gone
/// after a short life, or when it explodes on a hit.
/// </summary>
public class Bullet : MonoBehaviour
{
	public Transform _bulletSpawnTrans;
	public bool _isNMEShot;

	float _speed = 150f;
	float _lifeTime = 1.5f;
	float _bornTime;

	void Start()
	{
		_bornTime = Time.time;
		transform.position = _bulletSpawnTrans.position;
		transform.rotation = _bulletSpawnTrans.rotation;
	}

	void Update()
	{
		transform.Translate(Vector3.forward * _speed * Time.deltaTime, Space.Self);

		if (Time.time > _bornTime + _lifeTime)
		{
			Destroy(gameObject);
		}
	}

	public void Explode(bool hit)
	{
		Destroy(gameObject);
	}
}
