/*
 * Inventory slot that shows an item's sprite and count; selecting it sends the item to the fast
 * slot and opens the context menu for its type.
 */
using UnityEngine;
using UnityEngine.UI;
using GameItems;

public class InventorySlot : BaseSlot
{

	public static BaseSlot lastInventory;

	public override void SetActive()
	{
		if (!isEmpty)
		{
			GameEvents.EventManager.Instance.AddFastSlot(id, count);
			ChangeActive(ref lastInventory);
			GameItems.ContextMenu.Instance.SetActive(transform, DataService.GetItemData(id).itemType, id);
		} 
	}

	public override void UpdateSlot(int id, int count)
	{		 
		isEmpty = false;
		SetActiveCountText(true);
		this.count = count;

		if (countText != null)
			countText.text = count.ToString();
		 
		// The sprite is looked up by the item's enum name and reloaded only when the id changes,
		// while count is updated on every call.
		if (this.id != id)
		{ 
			this.id = id;  
			_typeItem= (AllItems)id;
			nameRes = _typeItem.ToString(); 
			image.sprite = DB_Core.GetItemSprite(nameRes);
			image.color = Color.white;
 		}
				
		


	}

}
