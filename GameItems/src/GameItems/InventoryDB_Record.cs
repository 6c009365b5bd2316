/*
 * A serializable SQLite row for an inventory entry, keyed by item id. It can strip spaces from its
 * name and can be cast to an ItemPerson whose slot comes from the item's equip data.
 */
using UnityEngine;
using System;
using SQLite4Unity3d;

namespace GameItems
{
	[Serializable]
	public class InventoryDB_Record
	{
		
		[PrimaryKey]
		public int id { get; set; }
		public string name { get; set; }
		public int count { get; set; }
		public int durability{ get; set; }
	

		public string GetName()
		{
			string rec = string.Empty;
			// Removes only space characters, so "Wood Log" becomes "WoodLog"; a null name throws.
			foreach (var item in name)
			{
				if (item != ' ')
				{
					rec = rec + item;
				}
			}
			return rec;
		}
		public override string ToString()
		{
			return string.Format("[InventoryDB_Record: ItemID={0}, name={1},  count={2}, durability={3}", id, name, count, durability);
		}

		public static explicit operator ItemPerson(InventoryDB_Record rec)
		{
			ItemPerson item = new ItemPerson();
			item.itemID = rec.id;
			// Slot comes from the item's equip value, the same way the ItemPerson(int) constructor
			// sets it.
			item.slotID = (int)DataService.GetItemData(rec.id).equip;
			return item;
		}
	}
}
