using UnityEngine;

/// <summary>
/// A pickup: fuel adds fuel and a repair adds health, 10 at a time, then it is gone.
/// </summary>
public class Collectable : MonoBehaviour
{
	public enum CollectableType
	{
		Fuel,
		Repair
	}

	public CollectableType _collectableType;

	public void Collected()
	{
		// Health moves in steps of 10, since the player dies only at exactly 0.
		if (_collectableType == CollectableType.Repair)
		{
			GameState.GetPlayer().AddHp(10);
		}
		else
		{
			GameState.GetPlayer().AddFuel(10);
		}

		Destroy(gameObject);
	}
}
