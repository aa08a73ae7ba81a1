/*
 * Flings a shrapnel piece from _spawnPosition with random spin and speed, forward along +z for
 * player shrapnel and backward, -7 to -15, otherwise, then destroys it three seconds after Start.
 */
using UnityEngine;
using Vectrosity;

public class Shrapnel : MonoBehaviour {

    float _bornTime = 0;
    float _lifeTime = 3;

    /// <summary>
    /// Both fields are read once in Start, so set them right after Instantiate.
    /// </summary>
    public Vector3 _spawnPosition;
    public bool _playerShrap;

    void Start() {
        _bornTime = Time.time;
        this.transform.position = _spawnPosition;
        if (_playerShrap) {
            rigidbody.velocity = new Vector3(Random.Range(-5f, 5f), Random.Range(0.5f, 5), Random.Range(2.5f, 15));
            rigidbody.angularVelocity = new Vector3(Random.Range(-10f, 10f), Random.Range(5f, 20f), Random.Range(-10f, -5f));
        } else {
            rigidbody.velocity = new Vector3(Random.Range(-5f, 5f), Random.Range(0.5f, 5), Random.Range(-7f, -15f));
            rigidbody.angularVelocity = new Vector3(Random.Range(-10f, 10f), Random.Range(5f, 20f), Random.Range(-10f, -5f));
        }
    }

    void Update() {
        if (Time.time > _bornTime + _lifeTime) {
            Destroy(this.gameObject);
        }
    }
}
