/*
 * Fades this object's material from black to transparent over about two seconds, then destroys the
 * object.
 */
using UnityEngine;

public class FadeOff : MonoBehaviour {
	private float _timer;
	private Material _myMat;

	void Start () {
		_myMat = transform.renderer.material;
	}

	void Update () {
		_timer += Time.deltaTime * 0.5f;
		_myMat.SetColor("_Color", Color.Lerp(Color.black,Color.clear, _timer));

		// destroy logo after it has faded!
		if(_myMat.GetColor("_Color").a < 0.01f){
			Destroy(gameObject);
		}
	}
}
