using UnityEngine;

/// <summary>
/// Component whose per-frame Update is empty, so it does no work.
/// </summary>
public class TuneControls : MonoBehaviour
{
	void Update ()
	{
	}
}
