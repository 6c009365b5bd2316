/*
 * Shared item vocabulary: the item catalogue, weapon and damage kinds, and the contracts that
 * inventory items, interactable objects, slots and placeable objects implement.
 */
using UnityEngine;
using SmartLocalization;

namespace GameItems {
	public enum AllItems {
		Plant,
		Axe,
		Bow,
		PickAxe,
		Spear,
		Torch,
		FishingRod,
		Meat,
		RoastedMeat,
		Banana,
		Apple,
		Fish,
		SeaPlant,
		WhiteFlower,
		Stick,
		Rope,
		Hook,
		Log,
		Leather,
		Feather,
		Wool,
		Stone,
		Arrows,
		Crystal,
		BadWater,
		FreshWater,
		Salt,
		Claw,
		Bucket,
		SmallSteps,
		Carpet,
		Tent,
		Campfire,
		CookingPot,
		Bed,
		Coconut,
		Mushroom,
		Foundation,
		Floor,
		WindowsWall,
		Wall,
		DoorWall,
		Roof,
		Board,
		Hood,
		Armor,
		Gloves,
		Pants,
		Boots,
		SteelIngot,
		Sugar,
		ProcessedStick,
		LeatherGloves,
		LeatherPants,
		Threads,
		Cloth,
		SharpStone,
		LeatherHelmet,
		LeatherHood,
		LeatherArmor,
		Door,
		Stairs,
		StairFloor,
		Poles,
		FriedFish,
		DriedFish,
		Coffee,
		CoffeeBeans,
        /// <summary>
        /// Last marks the end of the real items, so values from zero up to, but not including, Last
        /// cover every listed item.
        /// </summary>
        Last,

		//Not interactable obj's
        FoundationPoint = -1,
        /// <summary>
        /// Scene markers take negative values, so they never overlap an item value between zero and
        /// Last.
        /// </summary>
        FoundationWall = -2,
        Fire = -3,
        DoorSpot = -4,
        StepsSpot = -5,
        StairSpot = -6
	}



	public enum WeaponType {
        Null,
		Melee,
		Bow,
		Fishing,
		Spear,
		Torch
	}

	internal interface Item {
		int id { get; set; }
		AllItems _typeItem { get; set; }
		string nameRes { get; set; }
		int count { get; set; }

		/// <summary>
		/// Returns the item's state as an inventory record.
		/// </summary>
		InventoryDB_Record GetRecord ();
	}

	public enum DamageType {
		Null,
		Creep,
		Tree,
		Rock
	}


	public delegate void DB_CoreHandler(DB_Core item);

	internal interface Interactable
	{
		float interactTime { get; }
		string path { get; }
		GameObject icon { get; set; }
		bool canInteract { get; }

		void Use();
		void DespawnIcon();
		void SpawnIcon();
	}

	internal interface Slot
	{
        void UpdateSlot(int id, int count);
        void UpdateSlot(string name, int count);
		void Despawn();
		/// <summary>
		/// The slot is passed by reference, so an implementation can replace the caller's active
		/// slot.
		/// </summary>
		void ChangeActive(ref BaseSlot activeSlot);
		void SetEmpty(bool state);
		void SetActive();
	}

	internal interface PlaceAble
	{
		void Place();

	}
}
