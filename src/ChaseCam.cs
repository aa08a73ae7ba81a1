using UnityEngine;

/// <summary>
/// Turns the camera with its target every frame, once the player has set one.
/// </summary>
public class ChaseCam : MonoBehaviour
{
	public Transform _camTarget;

	void LateUpdate()
	{
		if (_camTarget)
		{
			transform.rotation = _camTarget.rotation;
		}
	}
}
