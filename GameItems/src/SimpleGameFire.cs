using UnityEngine;

/// <summary>
/// A flame that can be lit or put out, such as a torch; the fire burns while its flame object is
/// active.
/// </summary>
public class SimpleGameFire : MonoBehaviour
{
	public GameObject flame;

	public void SetFire(bool state)
	{
		flame.SetActive(state);
	}

	public bool IsFire()
	{
		return flame != null && flame.activeSelf;
	}
}
