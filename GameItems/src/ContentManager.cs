using UnityEngine;
using System.Collections;

/// <summary>
/// Downloads content bundles and puts their prefab into the scene.
/// </summary>
public class ContentManager : MonoBehaviour
{
	public static ContentManager instance;

	string _toLoad;

	void Awake()
	{
		instance = this;
	}

	public void SetToLoad(string name)
	{
		_toLoad = name;
	}

	public void LoadBundle(string url, string name)
	{
		StartCoroutine(Loading(url, name));
	}

	/// <summary>
	/// A download that finishes after another content was chosen is dropped, so only the chosen
	/// prefab appears.
	/// </summary>
	IEnumerator Loading(string url, string name)
	{
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			yield break;
		}
		AssetBundle bundle = www.assetBundle;
		if (name == _toLoad)
		{
			Instantiate(bundle.LoadAsset<GameObject>(name));
		}
		bundle.Unload(false);
	}
}
