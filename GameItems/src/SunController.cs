using UnityEngine;

/// <summary>
/// Reads the time of day from the sky and turns the HUD's time pointer as the sky's clock runs.
/// </summary>
public class SunController : MonoBehaviour
{
	protected static SunController instance;

	public static SunController Instance
	{
		// Falls back to a scene search when the getter runs before Awake.
		get { return instance ?? (instance = FindObjectOfType<SunController>()); }
	}

	/// <summary>
	/// Length of a game day in seconds.
	/// </summary>
	public const float dayLong = 1800f;

	[SerializeField]
	TOD_Time _timeController;

	/// <summary>
	/// The sky's clock, looked up on the sky when not assigned.
	/// </summary>
	public TOD_Time timeController
	{
		get
		{
			if (_timeController == null)
			{
				_timeController = TOD_Sky.Instance.GetComponent<TOD_Time>();
			}
			return _timeController;
		}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The pointer turns a full circle a day: 15 degrees an hour.
	/// </summary>
	void Update()
	{
		GameEvents.EventManager.Instance.UpdateInterfaceTime(TOD_Sky.Instance.Cycle.Hour / 24f * 360f);
	}

	/// <summary>
	/// Night lasts from 18:00 to 6:00 by the sky's clock.
	/// </summary>
	public static bool isNight()
	{
		float hour = TOD_Sky.Instance.Cycle.Hour;
		return hour < 6 || hour >= 18;
	}
}
