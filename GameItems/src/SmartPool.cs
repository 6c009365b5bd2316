using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameItems;

/// <summary>
/// Object pool: a despawned object is switched off and kept under the pool, and the next spawn of
/// the same prefab switches it back on instead of instantiating a new copy.
/// </summary>
public class SmartPool : MonoBehaviour
{
	static SmartPool instance;

	public static SmartPool Instance
	{
		get
		{
			// Falls back to a scene search when the getter runs before Awake.
			return instance ?? (instance = FindObjectOfType<SmartPool>());
		}
	}

	/// <summary>
	/// Despawned copies waiting for reuse, by prefab, and the prefab each spawned copy came from.
	/// </summary>
	readonly Dictionary<GameObject, Stack<GameObject>> _free = new Dictionary<GameObject, Stack<GameObject>>();
	readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

	void Awake()
	{
		instance = this;
	}

	public GameObject Spawn(GameObject prefab)
	{
		return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
	}

	public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		Stack<GameObject> free;
		GameObject go = null;
		// Copies destroyed while they waited are skipped.
		if (_free.TryGetValue(prefab, out free))
			while (go == null && free.Count > 0)
				go = free.Pop();

		if (go == null)
		{
			go = (GameObject)Instantiate(prefab, position, rotation);
			_prefabOf[go] = prefab;
			return go;
		}
		go.transform.SetParent(null);
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// Spawns the item prefab "Items/name of the id".
	/// </summary>
	public GameObject Spawn(int id, Vector3 position, Quaternion rotation)
	{
		return Spawn(Resources.Load("Items/" + DB_Core.IdToName(id)) as GameObject, position, rotation);
	}

	/// <summary>
	/// For UI entries: the copy is put under parent with the given local scale.
	/// </summary>
	public GameObject Spawn(GameObject prefab, Transform parent, Vector3 localScale)
	{
		GameObject go = Spawn(prefab);
		go.transform.SetParent(parent);
		go.transform.localScale = localScale;
		return go;
	}

	/// <summary>
	/// The object leaves its parent, so a container loses the child at once. An object the pool
	/// did not spawn is only switched off.
	/// </summary>
	public void Despawn(GameObject go)
	{
		if (go == null || !go.activeSelf && go.transform.parent == transform)
			return;
		go.SetActive(false);
		go.transform.SetParent(transform);

		GameObject prefab;
		if (!_prefabOf.TryGetValue(go, out prefab))
			return;
		Stack<GameObject> free;
		if (!_free.TryGetValue(prefab, out free))
			_free[prefab] = free = new Stack<GameObject>();
		free.Push(go);
	}

	public void Despawn(GameObject go, float delay)
	{
		StartCoroutine(DespawnLater(go, delay));
	}

	IEnumerator DespawnLater(GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay);
		Despawn(go);
	}
}
