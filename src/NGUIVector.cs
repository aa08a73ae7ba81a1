using UnityEngine;

/// <summary>
/// A text label of the UI.
/// </summary>
public class NGUIVector : MonoBehaviour
{
	public string _text;
}
