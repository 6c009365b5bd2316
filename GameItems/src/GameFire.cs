using UnityEngine;

/// <summary>
/// A campfire: a fire with a warmth indicator that shows while the player is near and the fire is
/// lit.
/// </summary>
public class GameFire : SimpleGameFire
{
	public GameObject indicator;

	public void SetIndicatorActive(bool state)
	{
		if (indicator != null)
			indicator.SetActive(state && IsFire());
	}
}
