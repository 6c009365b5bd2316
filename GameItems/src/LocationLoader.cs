using UnityEngine;

/// <summary>
/// Location loading; forceLow keeps the location on low settings.
/// </summary>
public class LocationLoader : MonoBehaviour
{
	public static bool forceLow;
}
