/*
 * Keeps the equipment panel in step with the equipped-item state: a refresh blanks every slot,
 * then fills each slot that matches an equipped entry, and unequipping raises an event and
 * refreshes.
 */
using UnityEngine;

public class Interface_Equip : MonoBehaviour
{
	public static Interface_Equip instance;

	public EquipSlot[] slots;

	public EquipSlot weapon;

	void Awake()
	{
		instance = this;
	}

	void SetActive(GameItems.EquipReference equip, int id)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i].CheckEquipMatch(equip))
			{
				slots[i].UpdateSlot(id, 1);
			}
		}
	}

	
	void OnEnable()
	{	 
		Refresh ();
	}

	public void Refresh()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			// Blanking first leaves slots with no equipped entry empty.
			slots[i].SetEmpty(true);
		}

		var items = EquipSystem.Instance.equipedItems;
		foreach (var item in items)
		{
			SetActive(item.Key, item.Value);
		}
	}

	public void Unequip(EquipSlot slot)
	{

		GameEvents.EventManager.Instance.OnUnequip(DataService.GetItemData((GameItems.AllItems)slot.id));
		Refresh();

	}
}
