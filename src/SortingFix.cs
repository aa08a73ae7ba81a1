using UnityEngine;

/// <summary>
/// Moves this renderer onto the "UI" sorting layer when the object starts.
/// </summary>
public class SortingFix : MonoBehaviour {

	/// <summary>
	/// The "UI" layer must exist in the project's sorting layers for this to take effect.
	/// </summary>
	void Start () {
        //Set the UI SortingLayer at runtime
        transform.renderer.sortingLayerName = "UI";
	
	}
	
	void Update () {
	
	}
}
