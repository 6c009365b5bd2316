/*
 * Links an item to an equip slot and a user; the id constructor looks up the slot from the item's
 * data.
 */
using UnityEngine;
using System;

namespace GameItems
{
	[Serializable]
	public class ItemPerson
	{

		public int inventoryID { get; set; }
		public int itemID { get; set; }
		public int slotID { get; set; }
		public int userID { get; set; }
		
		public ItemPerson (int id)
		{
			itemID = id;
			slotID = (int)DataService.GetItemData(id).equip;
		}
		public ItemPerson (){}

		public override string ToString()
		{
			// The format string has no placeholder, so the extra argument is ignored and only the
			// fixed prefix is returned.
			return string.Format("[InventoryDB_Record: ", "");
		}
		
	}
}
