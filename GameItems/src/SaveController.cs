using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Save files of the game slots. Each slot keeps a keys file of "key=value" lines, a location file
/// and an inventory database, all in the save folder.
/// </summary>
public class SaveController : MonoBehaviour
{
	public static SaveController instance;

	public static string keysFileName = "ForestSurvivior_Keys";
	public static string locationFileName = "ForestSurvivior_Location";
	public static string invTutorialKey = "ForestSurvivior_InventoryTutorial";
	static string inventoryFileName = "ForestSurvivior_Inventory";

	public static string loadPath
	{
		get { return GetPath(); }
	}

	/// <summary>
	/// Constructions placed in this game, to be saved with the slot.
	/// </summary>
	public List<GameObject> objects = new List<GameObject>();

	/// <summary>
	/// Outside the tutorial, the inventory of the chosen save slot is opened here; InventoryDB opens
	/// the tutorial one itself.
	/// </summary>
	void Awake()
	{
		instance = this;
		if (Application.loadedLevelName != "TutorialEvolve")
		{
			InventoryDB.inventoryDB = new DataService(inventoryFileName + MySingleton.saveID, string.Empty);
			InventoryDB.inventoryDB.CreatDatabase();
		}
	}

	public static string GetPath()
	{
		return Application.persistentDataPath + "/";
	}

	/// <summary>
	/// The value stored under key in the slot's keys file; empty when the file or the key is missing.
	/// </summary>
	public static string GetString(string key, int saveID)
	{
		string path = GetPath() + keysFileName + saveID;
		if (!File.Exists(path))
			return string.Empty;
		foreach (string line in File.ReadAllLines(path))
		{
			int separator = line.IndexOf('=');
			if (separator > 0 && line.Substring(0, separator) == key)
				return line.Substring(separator + 1);
		}
		return string.Empty;
	}

	public void GameOver()
	{
		MySingleton.Instance.isGameOver = true;
		PlayerStats.instance.StopStatsTick();
		InterfaceController.SetActive(InterfaceController.Instance.gameOverPanel, true);
		if (SoundSystem.instance != null && SoundSystem.instance.gameOverSound != null)
			SoundSystem.instance.playGameOverSound();
	}
}
