// Stand-in for the analytics package: sessions, events and screens are written to the console log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession()
	{
		Debug.Log("Analytics: session started");
	}

	public void StopSession()
	{
		Debug.Log("Analytics: session stopped");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}

	public void LogScreen(string title)
	{
		Debug.Log("Analytics: screen " + title);
	}
}
