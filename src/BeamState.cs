using UnityEngine;

/// <summary>
/// One beam tile of a tunnel wall. A lit beam is safe to ride; its colour shows which it is.
/// </summary>
public class BeamState : MonoBehaviour
{
	public bool _beamOn;

	void Update()
	{
		if (renderer)
		{
			renderer.material.color = GameState.GetBeamColor(_beamOn);
		}
	}
}
