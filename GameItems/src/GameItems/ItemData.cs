/*
 * Serializable item description holding combat, food and crafting values; because it derives from
 * EventArgs, it can also serve as event arguments. ToDB flattens it into ItemDataDB rows, one per
 * item type, with enums stored as ints. GetRecord builds the inventory form.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using CraftSystem;

namespace GameItems
{
	[System.Serializable]
	public class ItemData : EventArgs, Item
	{
		[SerializeField]
		public int id { get; set; }

		[SerializeField]
		public AllItems _typeItem { get ; set; }

		[SerializeField]
		public string nameRes { get; set; }

		[SerializeField]
		public int count { get; set; }


		/// <summary>
		/// Hand
		/// </summary>
		public EquipHand hand { get ; set ; }

		/// <summary>
		/// Item type
		/// </summary>
		public ItemTypes[] itemType { get ; set ; }

		/// <summary>
		/// Damage type
		/// </summary>
		public DamageType damageType { get; set; }

		/// <summary>
		/// Attack type
		/// </summary>
		public WeaponType attackType { get; set; }

		/// <summary>
		/// Eat Scores
		/// </summary>
		public int eatScores { get; set; }
		/// <summary>
		/// Health Scores
		/// </summary>
		public int healthScores { get; set; }
		/// <summary>
		/// Damage Scores
		/// </summary>
		public int damageScores { get; set; }
		/// <summary>
		/// Water Scores
		/// </summary>
		public int waterScores { get; set; }
		/// <summary>
		/// Craft time
		/// </summary>
		public float craftTime { get; set; }

		/// <summary>
		/// Tools for items
		/// </summary>
		public EquipReference equip { get ; set ; }

		/// <summary>
		/// Item count in stack
		/// </summary>
		public int stackCount { get; set; }


		public override string ToString()
		{
			return string.Format("[Item: itemType {0},damageType {1}, eatScores{2},healthScores{3} ]",itemType,damageType, eatScores, healthScores);
		}

		/// <summary>
		/// Returns true when any entry of itemType equals type. A null itemType logs a warning and
		/// counts as no match.
		/// </summary>
		public bool CompareItemType(ItemTypes type) {
			if (itemType != null) {
				return itemType.Any(obj=> obj==type);
			}
			else Debug.LogWarning("NotFoundType"+type.ToString());
			return false;
		}


		/// <summary>
		/// The name comes from the stored nameRes, not from a lookup by id.
		/// </summary>
		public InventoryDB_Record GetRecord()
		{
			InventoryDB_Record record = new InventoryDB_Record ();
			record.id = this.id;
			record.name = this.nameRes;
			record.count = this.count;

			return record;
		}

		#region DataBase

		/// <summary>
		/// Produces one row per itemType entry, identical except for itemType, so types {A, B} give
		/// two rows. When itemType is null, one row is written and its itemType keeps the
		/// ItemDataDB default.
		/// </summary>
		public ItemDataDB[] ToDB () {
			var list = new List<ItemDataDB> ();

			if (itemType != null) {
				// Enum fields are stored as their int values. _typeItem holds the AllItems name
				// for id, which becomes the number as text when id has no AllItems constant.
				list.AddRange (itemType.Select (t => new ItemDataDB () {
					id = this.id,
					_typeItem = ((AllItems)id).ToString(),
					hand = (int)this.hand,
					itemType = (int)t,
					damageType = (int)this.damageType,
					attackType = (int)this.attackType,
					eatScores = this.eatScores,
					healthScores = this.healthScores,
					damageScores = this.damageScores,
					waterScores = this.waterScores,
					craftTime = this.craftTime,
					equip = (int)this.equip,
					stackCount = this.stackCount,
				}));
			} else {
				list.Add(new ItemDataDB ()
					{
						id = this.id,
						_typeItem = ((AllItems)id).ToString(),
						hand = (int)this.hand,
						damageType = (int)this.damageType,
						attackType = (int)this.attackType,
						eatScores = this.eatScores,
						healthScores = this.healthScores,
						damageScores = this.damageScores,
						waterScores = this.waterScores,
						craftTime = this.craftTime,
						equip = (int)this.equip,
						stackCount = this.stackCount,
					});
			}
			return list.ToArray ();
		}

		/// <summary>
		/// Builds the same row that the array overload makes for a single type t.
		/// </summary>
		ItemDataDB ToDB(ItemTypes t) {
			return new ItemDataDB() {
				id = this.id,
				_typeItem = ((AllItems)id).ToString(),
				hand = (int)this.hand,
				itemType = (int)t,
				damageType = (int)this.damageType,
				attackType = (int)this.attackType,
				eatScores = this.eatScores,
				healthScores = this.healthScores,
				damageScores = this.damageScores,
				waterScores = this.waterScores,
				craftTime = this.craftTime,
				equip = (int)this.equip,
				stackCount = this.stackCount,
			};
		}

		#endregion
	}
}
