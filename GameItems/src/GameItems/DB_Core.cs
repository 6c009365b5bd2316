/*
 * Item base component that links an integer id to the AllItems enum, an item name and a sprite
 * from a shared sheet, and turns itself into an InventoryDB_Record. The constructors derive the
 * enum value and name from the id. Static helpers convert between ids, names and enum values, and
 * both sprite lookups scan the same lazily loaded sprite array.
 */
using System;
using UnityEngine;

namespace GameItems
{
	[System.Serializable]
	[ExecuteInEditMode()]
	public class DB_Core : InteractableBase, Item
	{
		#region Fields/Propertyes

		[SerializeField]
		int _id;
		public int id {
			get {
				return _id;
			}
			set {
				_id = value;
			}
		}

		[SerializeField]
		public AllItems _typeItem { get ; set; }

		[SerializeField]
		public string nameRes { get; set; }

		[SerializeField]
		int _count;
		public int count {
			get {
				return _count;
			}
			set {
				_count = value;
			}
		}

		static UnityEngine.Sprite[] _itemsSprites;
		/// <summary>
		/// The sprites are loaded from Resources on first access and kept in one static array that
		/// all instances share.
		/// </summary>
		public static UnityEngine.Sprite[] itemsSprites {
			get {
				if (_itemsSprites == null) {
					_itemsSprites = Resources.LoadAll<Sprite> ("ItemsSheet");
				}
				return _itemsSprites;
			}
		}

		#endregion

		#region Contructors

		public DB_Core () {
			this.id = 0;
			this._typeItem = (AllItems)id;
			this.nameRes = IdToName (id);
			this.count = 1;
		}

		public DB_Core (int id) {
			this.id = id;
			this._typeItem = (AllItems)id;
			this.nameRes = IdToName (id);
			this.count = 1;
		}


		#endregion

		#region Methods

		/// <summary>
		/// Scans the sprites by name, ignoring case; when no sprite matches it logs a warning and
		/// returns null.
		/// </summary>
		public static UnityEngine.Sprite GetItemSprite(string name) {
			foreach (Sprite item in itemsSprites) {
				if (item.name.ToUpper() == name.ToUpper()) {
					return item;
				}
			}
			Debug.LogWarningFormat ("[Cant get icon] name: {0}", name);
			return null;
		}

		public static Sprite GetItemSprite(int id) {
			return GetItemSprite (IdToName (id));
		}

		/// <summary>
		/// Enum.GetName returns null when no AllItems constant has this value.
		/// </summary>
		public static string IdToName (int id) {
			return Enum.GetName (typeof(AllItems), (AllItems)id);
		}

		public static int NameToId (string name) {
			// Tries every value from -10 up to, but not including, AllItems.Last. An unknown name
			// logs an error and yields 0, the same result as the member whose value is 0.
			for (int i = -10; i < (int)AllItems.Last; i++) {
				if (name == ((AllItems)i).ToString ()) {
					return i;
				}
			}

			Debug.LogError (name + "Name not found : " + name);
			return 0;
		}

		public static InventoryDB_Record GetRecord (int id) {
			InventoryDB_Record record = new InventoryDB_Record ();
			record.id = id;
			record.name = IdToName (id);
			record.count = 1;
			return record;
		}

		public static int ItemToId (AllItems item) {
			// Returns the enum's own value when it lies in [-3, Last), so a member valued 5 gives
			// 5. AllItems.Last itself falls outside the range and yields 0.
			for (int i = -3; i < (int)AllItems.Last; i++) {
				if ((int)item == i) {
					return i;
				}

			}
			Debug.LogError ("Name not found : " + item);
			return 0;
		}

		#endregion

		#region InterfaceImplementation

		public Sprite GetItemSprite () {
			foreach (Sprite item in itemsSprites) {
				if (item.name.ToUpper() == IdToName (id).ToUpper ()) {
					return item;
				}
			}
			Debug.LogWarningFormat ("[Cant get icon] name: {0}", name);
			return null;
		}

		/// <summary>
		/// The static GetRecord(int) always sets count to 1; this one copies the instance's count.
		/// </summary>
		public virtual InventoryDB_Record GetRecord () {
			InventoryDB_Record record = new InventoryDB_Record ();
			record.id = this.id;
			record.name = IdToName (this.id);
			record.count = this.count;

			return record;
		}

		#endregion
	}
}
