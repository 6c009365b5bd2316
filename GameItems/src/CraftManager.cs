using UnityEngine;
using UnityEngine.UI;
using GameItems;

/// <summary>
/// Craft panel: shows the chosen recipe's name, icon and ingredients, and checks recipes against
/// the inventory.
/// </summary>
public class CraftManager : MonoBehaviour
{
	public static CraftManager instance;

	[SerializeField] private Text itemName;
	[SerializeField] private Image itemImage;
	[SerializeField] private Transform craftRoot;
	public GameObject prefab;

	void Awake()
	{
		instance = this;
	}

	public void SetInfo(BaseSlot item)
	{
		// Clears the previous recipe's ingredient slots before filling the new ones.
		InventoryDB.instance.RemovingSlots(craftRoot, true);
		itemName.text = Localization.GetItemName(DB_Core.IdToName(item.id));
		itemImage.sprite = DB_Core.GetItemSprite(DB_Core.IdToName(item.id));
		itemImage.color = Color.white;
		foreach (var i in InventoryDB.craftDB.GetTableData(DB_Core.IdToName(item.id)))
		{
			var slot = SmartPool.Instance.Spawn(prefab, craftRoot, Vector3.one).GetComponent<BaseSlot>();
			slot.UpdateSlot(i.name, i.count);
			slot.SetActiveCountText(true);
		}
	}

	/// <summary>
	/// True when the inventory holds every ingredient of the recipe times over. The Fire entry
	/// (id -3) is the temperature of the pot the player is at, so it needs that pot.
	/// </summary>
	public static bool ChechCraftIngridients(int id, DataService recipes, int times)
	{
		foreach (var item in recipes.GetTableData((AllItems)id))
		{
			if (item.id == (int)AllItems.Fire)
			{
				var pot = InventoryDB.instance.nearestPot;
				if (pot == null || pot.temperature < item.count * times)
					return false;
			}
			else if (InventoryDB.inventoryDB.GetRecord(item.id).count < item.count * times)
				return false;
		}
		return true;
	}
}
