using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine with its own save folder and the example's scenes and assets
/// registered, and keeps the log.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly List<string> errors = new List<string> ();
	protected readonly List<string> log = new List<string> ();
	readonly string folder = Path.Combine (Path.GetTempPath (), "game-items-tests", Guid.NewGuid ().ToString ("N"));

	protected SceneTest ()
	{
		StandIn.Reset ();
		Application.persistentDataPath = folder;
		Application.logMessageReceived += Logged;
		SmartLocalization.LanguageManager.Instance.ChangeLanguage ("en-GB");
		Scenes.Register ();
	}

	void Logged (string message, string stackTrace, LogType type)
	{
		log.Add (message);
		if (type == LogType.Exception) errors.Add (message);
	}

	protected void Load (string scene, float seconds = 0.1f)
	{
		StandIn.LoadScene (scene);
		StandIn.Run (seconds);
	}

	protected bool Logged (string text) { return log.Any (l => l.Contains (text)); }

	/// <summary>Taps the button at the path under the object, as a player does: its click listeners run.</summary>
	protected static void Tap (Component root, string path) { root.transform.Find (path).GetComponent<Button> ().onClick.Invoke (); }

	public void Dispose ()
	{
		StandIn.Reset ();
		Application.logMessageReceived -= Logged;
		try {
			Directory.Delete (folder, true);
		} catch (IOException) {
		}
	}
}
