// Stand-in for the sky package: the time of day and the date, with no sky rendering.
using System;
using UnityEngine;

/// <summary>
/// Time of day in hours (0 to 24) plus a calendar date.
/// </summary>
public class TOD_Cycle
{
	public float Hour = 12f;

	private DateTime date = new DateTime(2000, 1, 1);

	/// <summary>
	/// The date plus Hour. Setting it sets both the date and Hour.
	/// </summary>
	public DateTime DateTime
	{
		get { return date.AddHours(Hour); }
		set
		{
			date = value.Date;
			Hour = (float)value.TimeOfDay.TotalHours;
		}
	}
}

public class TOD_Sky : MonoBehaviour
{
	public static TOD_Sky Instance;

	public TOD_Cycle Cycle = new TOD_Cycle();

	void Awake()
	{
		Instance = this;
	}
}

/// <summary>
/// Moves the clock of the sky on the same GameObject.
/// </summary>
public class TOD_Time : MonoBehaviour
{
	/// <summary>
	/// Real minutes for one full day of 24 hours.
	/// </summary>
	public float DayLengthInMinutes = 30f;

	/// <summary>
	/// Raised once for each day the clock passes midnight into.
	/// </summary>
	public event Action OnDay;

	void Update()
	{
		var sky = GetComponent<TOD_Sky>();
		if (sky == null || DayLengthInMinutes <= 0f)
			return;

		var cycle = sky.Cycle;
		cycle.Hour += Time.deltaTime * 24f / (DayLengthInMinutes * 60f);
		while (cycle.Hour >= 24f)
		{
			// Hour is cleared first, so the date read back is the current day's midnight.
			var hour = cycle.Hour - 24f;
			cycle.Hour = 0f;
			cycle.DateTime = cycle.DateTime.AddDays(1);
			cycle.Hour = hour;
			if (OnDay != null)
				OnDay();
		}
	}
}
