/*
 * Awards several items from one roll: each entry whose chance exceeds the roll is added. For
 * example, chances 0.5 and 0.2 with a roll of 0.3 give only the first entry.
 */
using UnityEngine;
using GameEvents;

namespace GameItems{
	public class DB_Items : DB_Item {
		public AllItems[] items;
		public int[] counts;
		public float[] chances;


		public override void AddItem ()
		{
			DespawnIcon();
			bool isAdded = false;
			float roll = UnityEngine.Random.Range(0f,1);
			for (int i = 0; i< chances.Length;i++){
				if (chances[i] > roll) {
					Debug.LogWarning(InventoryDB.inventoryDB);
					InventoryDB.inventoryDB.AddItem((int)items[i],counts[i]);
					EventManager.Instance.OnAddLog((int)items[i],counts[i]);
					isAdded = true;
				}
			}
			// Afterwards the pickup reports itself as a Plant with id 0, which is also the id
			// logged when nothing was won.
			id =0;
			_typeItem = AllItems.Plant;
			nameRes = AllItems.Plant.ToString();
			if (!DontDestroyOnPickup) {
				if (DontUsePool) {
					Destroy (gameObject);
				} else {
					SmartPool.Instance.Despawn (gameObject);
				}
			} else {
				isPickupAble = false;
				// Here the lock lasts a fixed 60 seconds, not refreshTime.
				Invoke("SetPickupAble",60);
			}

			if (!isAdded){
				EventManager.Instance.OnAddLog(id,0);
			}
		}
	}
}
