/*
 * Menu entry points for switching scenes: every load stores the target in MySingleton and opens
 * the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour {
	public static LevelLoader Instance;

	public void SetLow(bool state)
	{
		LocationLoader.forceLow = state;
	}
	public void SetCreativ(bool state)
	{
		MySingleton.isCreative = state;
	}

	void Awake()
	{
		Instance = this;
	}

	public static void LoadLevel(string name)
	{
		MySingleton.Instance.levelToload = name;
		Application.LoadLevel("loadingScene");
	}

	public void LoadLevel2(string name)
	{
		MySingleton.isNewGame = false;
		LoadLevel(name);
	}

	public void NewGame(string  name)
	{
		// Without a Tutorial preference the tutorial scene is loaded instead of name, and saveID
		// and isNewGame are left as they were.
		if (!PlayerPrefs.HasKey("Tutorial"))
		{
			LoadLevel("TutorialEvolve");
			return;
		}
		MySingleton.saveID = 0;
		MySingleton.isNewGame = true;
		LoadLevel(name);
	} 

	public void ExitGame()
	{
		Application.Quit();
	}

}
