using System.Collections.Generic;
using UnityEngine;


public class PlayerInsideTrigger : MonoBehaviour
{
	/// <summary>
	/// Shared by all trigger volumes.
	/// </summary>
	public static List<PlayerInsideTrigger> activeInside = new List<PlayerInsideTrigger>();
	void OnTriggerEnter(Collider _collider)
	{
		if (_collider.GetComponent<PlayerStats>())
		{
			activeInside.Add(this);
			// The player counts as inside while any of the overlapping volumes still holds them.
			MySingleton.Instance.isPlayerInside = activeInside.Count > 0;
		}
	}
	void OnTriggerExit(Collider _collider)
	{
		if (_collider.GetComponent<PlayerStats>())
		{
			activeInside.Remove(this);
			MySingleton.Instance.isPlayerInside = activeInside.Count > 0;
		}
	}
	void OnDisable()
	{
		// A volume that goes away, with its scene or alone, sends no exit, so it leaves here.
		if (activeInside.Remove(this))
			MySingleton.Instance.isPlayerInside = activeInside.Count > 0;
	}
}
