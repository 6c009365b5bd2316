/*
 * Pickup that, when used, adds a random amount of its id to the inventory and logs it. It then
 * either leaves the scene or, with DontDestroyOnPickup set, locks itself for refreshTime seconds.
 * interactTime and canInteract pass pickupTime and isPickupAble to the interaction code.
 */
using UnityEngine;
using GameEvents;

namespace GameItems{
	[ExecuteInEditMode]
	public class DB_Item : DB_Core {
		public bool isPickupAble;
		public bool DontUsePool;

		public bool DontDestroyOnPickup;
		[SerializeField]
		GameObject pointer;

		[SerializeField]
		int maxCount =1;
		[SerializeField]
		float refreshTime = 60;


		public float pickupTime = 1;
		public float pickupChance = 1;

		public override float interactTime {
			get {
				return pickupTime;
			}
		}
		public override GameObject icon { get; set; }

		public override string path {
			get {
				return IconPath.PickUpIcon;
			}
		}

		public override bool canInteract {
			get {
				return isPickupAble;
			}
		}

		public override void Use ()
		{
		AddItem();
		}
		public void SetPointer(GameObject pointer){
			this.pointer = pointer;
		}
		/// <summary>
		/// Returns the pointer marker to the pool and clears the reference, so repeated calls do
		/// nothing.
		/// </summary>
		public void DespawnPointer(){
			if (pointer == null)
				return;
			SmartPool.Instance.Despawn(pointer);
			pointer = null;
		}

		public virtual void AddItem(){
			// The integer Range excludes maxCount unless both values are equal: count 1 and
			// maxCount 3 give 1 or 2.
			int amount = UnityEngine.Random.Range(count,maxCount);
			DespawnIcon();
			InventoryDB.inventoryDB.AddItem(id,amount);
			EventManager.Instance.OnAddLog(id,amount);
			if (!DontDestroyOnPickup) {
				// DontUsePool chooses Object.Destroy over returning the object to SmartPool.
				if (DontUsePool) {
					Destroy (gameObject);
				} else {
					SmartPool.Instance.Despawn (gameObject);
				}
			} else {
				isPickupAble = false;
				Invoke("SetPickupAble",refreshTime);
			}
		



		}

		/// <summary>
		/// Invoked by name after the refresh delay: the item can be picked up again.
		/// </summary>
		void SetPickupAble(){
			isPickupAble = true;
		}
	}
}
