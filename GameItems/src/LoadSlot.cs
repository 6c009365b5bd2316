using UnityEngine;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Main-menu save slot that shows itself only if its keys file exists.
/// </summary>
public class LoadSlot : MonoBehaviour
{
	[SerializeField]
	private int saveID;

	[SerializeField]
	private Text dataText;

	// Use this for initialization
	void OnEnable()
	{
		Debug.Log(SaveController.GetPath() + "OnEnable");

		// Проверка существования файла с информацией игрока
		if (File.Exists(SaveController.GetPath() + SaveController.keysFileName + saveID))
		{
			Debug.Log(SaveController.GetPath() + SaveController.keysFileName + saveID);
            // Если файл существует
            gameObject.SetActive(true);

			// Достать данные о времени сохранения
			dataText.text = SaveController.GetString("SaveTime", saveID);

		}
		else
		{
            // Если не существует, то ничего не показывать
            gameObject.SetActive(false);
		}
	}

	public void Loading()
	{
		MySingleton.saveID = saveID;
		LevelLoader.LoadLevel("GameScene");
	}

	public void Delete()
	{
		// Removes only the keys file; the slot then reads as absent on its next enable.
		File.Delete(SaveController.GetPath() + SaveController.keysFileName + saveID.ToString());
		gameObject.SetActive(false);
	}
}
