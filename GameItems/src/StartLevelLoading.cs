/*
 * Loads a scene asynchronously and mirrors its progress, from 0 to 1, in a fill image; by default
 * loading starts in Start with the level name held in MySingleton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartLevelLoading : MonoBehaviour
{
    public Image loadBarFillImage;
    private AsyncOperation async;
    [SerializeField]
    private bool loadAtStart = true;

    void Start()
    {
        if (loadAtStart)
        {
            Load(MySingleton.Instance.levelToload);
        }
    }


    public IEnumerator LoadLevel(string levelName) {

		async = Application.LoadLevelAsync(levelName);
		while (!async.isDone) {
            loadBarFillImage.fillAmount = async.progress;
			yield return null;
		}
		yield return async;
	}

	public void Load(string levelName) {
            StartCoroutine(LoadLevel(levelName));
	}
}
