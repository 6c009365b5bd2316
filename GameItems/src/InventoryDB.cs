/*
 * Owns the item databases and builds inventory and recipe slot lists from them. Awake opens the
 * craft and cook databases and, only in the tutorial scene, the inventory database; OnDestroy
 * closes them. Slot lists are cleared and rebuilt from table rows, and the last inventory filter
 * is kept so an item-added event rebuilds the same view. It also tracks the nearest cooking pot
 * from trigger events and turns cook-button events into ingredient removal and result insertion.
 */
using UnityEngine;
using System.Collections;
using GameItems;
using GameCook;
using GameEvents;
using UnityEngine.UI;
using System.Collections.Generic;



public class InventoryDB : MonoBehaviour
{
	public static InventoryDB instance;

	public bool isCleanDB = true;

	public static string DatabaseKey = string.Empty;
	public static string inventoryTableName = "InventoryDB_Record";
	public static string itemsDBName = "Items";

	public static DataService inventoryDB;

	public static DataService craftDB;
	public static DataService cookDB;
	public static DataService equipedDB;

	public static InventorySlot activeSlot;

	int inventoryFilter;

 


	void Awake()
	{
		instance = this;
	 
		craftDB = new DataService("ForestSurvivior_Craft3", string.Empty);
		cookDB = new DataService("ForestSurvivior_Cook", string.Empty);	
		ConnectTutorialDB();
	}

	void ConnectTutorialDB()
	{
		// In other scenes inventoryDB is not assigned here, which is why OnDestroy checks it for
		// null.
		if (Application.loadedLevelName != "TutorialEvolve") return;
		inventoryDB = new DataService(SaveController.invTutorialKey, string.Empty);
		inventoryDB.CreatDatabase();  // Если ещё не создана, то создать
	}  

	public void CreatingCraftSlots<T>(Transform root, DataService dts, GameObject prefab, ItemTypes itemTypeFilter) where T : BaseSlot
	{	
				RemovingSlots (root, true);
				
				// Table names are looked up as item names; a filter of ItemTypes.all keeps every
				// table.
				foreach (string s in dts.GetAllTableNames())				
				{		
						if (itemTypeFilter != ItemTypes.all && !DataService.GetItemData(DB_Core.NameToId(s)).CompareItemType(itemTypeFilter))
						{
							continue;
						}
				

						TempSlot = Instantiate(prefab);  
				
						if (!TempSlot)
						{
							TempSlot = Instantiate(prefab);  
						}

						TempSlot.transform.SetParent(root);			 
						TempSlot.transform.localScale = Vector3.one;
				
						T slot = TempSlot.GetComponent<T>();
						slot.UpdateSlot(s, 1);
						slot.SetActiveCountText(false);
				}						
	}

	public void CreatingSlots<T>(DataService dts, string tableName, GameObject prefab, Transform parent, int itemTypeFilter) where T : BaseSlot
	{
		GameItems.ContextMenu.Instance.Disable();
		// Stored so RefreshInvetoryFilter can rebuild the list with the same filter when an item
		// is added.
		inventoryFilter = itemTypeFilter;
		RemovingSlots(parent.gameObject);	 

		foreach (InventoryDB_Record record in dts.GetTableData(tableName))
		{
			// Rows with zero or negative count stay in the table but get no slot; a filter of 0
			// means no type filter.
			if (record.count <= 0)
				continue;


			ItemData data = DataService.GetItemData(record.id);
			if (itemTypeFilter != 0 && !data.CompareItemType((ItemTypes)itemTypeFilter))
			{
				continue;
			}

			TempSlot = SmartPool.Instance.Spawn(prefab, parent, Vector3.one);
			TempSlot.GetComponent<BaseSlot>().UpdateSlot(record.id, record.count);
		}

 
	}

	public void CreatingSlots<T>(int itemTypeFilter) where T : BaseSlot
	{
		CreatingSlots<T>(inventoryDB, inventoryTableName, prefabSlotInventory, InterfaceController.Instance.containerInventory.transform, itemTypeFilter);
	}

 

	public void CreatingInventorySlots()
	{
		CreatingSlots<InventorySlot>(inventoryDB, inventoryTableName, prefabSlotInventory, InterfaceController.Instance.containerInventory.transform, 0);
	}

	public void CreatingInventorySlots(int itemTypeFilter)
	{
		CreatingSlots<InventorySlot>(inventoryDB, inventoryTableName, prefabSlotInventory, InterfaceController.Instance.containerInventory.transform, itemTypeFilter);
	}

	 

	public void RemovingSlots(Transform container, bool force = true)
	{		 

		// The count is read once and the first child is taken on each pass, which works when
		// despawning detaches each child from the container.
		int count = container.childCount;

		for (int i = 0; i < count; i++)
		{
			SmartPool.Instance.Despawn(container.GetChild(0).gameObject);			
		}

	 
	}

	public void RemovingSlots(GameObject container)
	{
		RemovingSlots(container.transform, true);
	}
	//==================================================================================================================================

	void OnEnable()
	{
		CookingPot.onCookingTriggerEnter += SetCookingPotTriggerEnter;
		CookingPot.onCookingTriggerExit += SetCookingPotTriggerExit;
		GameEvents.EventManager.Instance.onCookButton += CookButton;
		GameEvents.EventManager.Instance.onItemAdded += RefreshInvetoryFilter;
	}

	 

	void OnDisable()
	{
		 
		CookingPot.onCookingTriggerEnter -= SetCookingPotTriggerEnter;
		CookingPot.onCookingTriggerExit -= SetCookingPotTriggerExit;
		GameEvents.EventManager.Instance.onCookButton -= CookButton;
		GameEvents.EventManager.Instance.onItemAdded -= RefreshInvetoryFilter;
	}

	void OnDestroy()
	{
		if (inventoryDB != null)
			inventoryDB.Close();
		craftDB.Close();
		cookDB.Close();
	}

	void RefreshInvetoryFilter(int itemID)
	{
		CreatingSlots<InventorySlot>(inventoryFilter);
	}

	void CookButton(int cookResultID)
	{
		Debug.LogError(cookResultID);
		// Only when the check passes are the recipe's ingredient rows consumed; otherwise an error
		// dialog offers to switch to the fourth player tab.
		if (CraftManager.ChechCraftIngridients(cookResultID, cookDB, 1))
		{
			foreach ( var item in cookDB.GetTableData((AllItems)cookResultID))
			{
				// The Fire entry is charged against the pot's temperature instead of the inventory,
				// so nearestPot must be set.
				if(item.id==(int)AllItems.Fire)
					nearestPot.temperature -= item.count ;
				else
					inventoryDB.RemoveItem(DB_Core.NameToId(item.GetName()), item.count);
			}

			// Roasted meat yields 10 units per cook, any other result 1.
			inventoryDB.AddItem(cookResultID, cookResultID==(int)AllItems.RoastedMeat?10:1);		 
		}
		else ErrorDialog.instance.SetError(ErrorDialog.ErrorType.CraftFail, delegate {
			 
			InterfaceController.Instance.SetActiveTab(InterfaceController.Instance.PlayerTabs[3]);
			ErrorDialog.instance.SetActive(false);
			});
		// Raised after success and failure alike, with the current nearestPot, which may be null.
		CookingPot.OnCookingTriggerEnter(nearestPot);
	}

	IEnumerator _updateCooking;
	/// <summary>
	/// Started once, on the first pot entry, and never stopped here; every second it re-raises the
	/// pot-enter event while a pot is near.
	/// </summary>
	IEnumerator UpdateCooking()
	{
		while (true)
		{
			if (nearestPot != null)
				CookingPot.OnCookingTriggerEnter(nearestPot );
			yield return new WaitForSeconds(1);
		}
	}

	public GameObject prefabSlotCook;

	public GameObject prefabSlotCraft;
	public GameObject prefabSlotInventory;
	GameObject TempSlot;

	public CookingPot nearestPot;
	void SetCookingPotTriggerEnter(CookingPot pot)
	{
		nearestPot = pot;
		if (_updateCooking == null)
		{
			_updateCooking = UpdateCooking();
			StartCoroutine(_updateCooking);
		}
	}


	void SetCookingPotTriggerExit(CookingPot pot)
	{
		 
		// Exiting a pot other than the current one leaves nearestPot unchanged.
		if (nearestPot == pot)
			nearestPot = null;
	}
}
