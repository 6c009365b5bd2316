/*
 * Shows a log entry for each item event while enabled: it spawns a pooled slot under this object
 * and fills it with the item's id and count.
 */
using UnityEngine;
using GameItems;

public class Interface_Log : MonoBehaviour {
	public static Interface_Log instance;
	public GameObject prefab;

	public void AddLog(object sender, ItemData data)
	{
		var slot = SmartPool.Instance.Spawn(prefab);
		slot.transform.SetParent(transform);
		slot.transform.localScale = Vector3.one;
		slot.GetComponent<LoggingSlot>().UpdateSlot(data.id, data.count);
	}

	void OnEnable()
	{
		GameEvents.EventManager.Instance.onAddLog+= AddLog;
	}

	void OnDisable()
	{
		GameEvents.EventManager.Instance.onAddLog -= AddLog;
	}

	void Awake()
	{
		instance = this;
	}
}
