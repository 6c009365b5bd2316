// The host: registers the scenes and assets, loads the first scene and runs the frame loop.
using System.Globalization;
using UnityEngine;

static class Program
{
	/// <summary>Arguments: the scene to start in (MainMenu) and the game seconds to run (5).</summary>
	static void Main (string[] args)
	{
		string scene = args.Length > 0 ? args [0] : "MainMenu";
		float seconds = args.Length > 1 ? float.Parse (args [1], CultureInfo.InvariantCulture) : 5f;
		Scenes.Register ();
		StandIn.LoadScene (scene);
		StandIn.Run (seconds);
		InterfaceController hud = Object.FindObjectOfType<InterfaceController> ();
		if (hud != null)
			Debug.Log (string.Format (CultureInfo.InvariantCulture, "HUD bars: health {0:0.000}, food {1:0.000}, warmth {2:0.000}, water {3:0.000}",
				hud.hpImage.fillAmount, hud.eatImage.fillAmount, hud.temperatureImage.fillAmount, hud.waterImage.fillAmount));
	}
}
