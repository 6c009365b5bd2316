using UnityEngine;

/// <summary>
/// Weather state; while it rains the player gets colder outside.
/// </summary>
public class RainScript : MonoBehaviour
{
	public static RainScript instance;

	public bool isRain;

	void Awake()
	{
		instance = this;
	}
}
