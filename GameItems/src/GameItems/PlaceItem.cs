/*
 * Placeable item: placing it forwards Place to its other PlaceAble components, makes its box
 * colliders solid, swaps listed objects' colliders for mesh colliders and switches on the activate
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEvents;
using CraftSystem;

namespace GameItems
{
	public class PlaceItem : DB_Core, PlaceAble
	{
		#region Fields/Propertyes

		public bool requierCombine;
		public bool normalize;
		public Vector3 deltaRotation;
		public GameObject[] addMeshColider;
		public GameObject[] activate;
		public List<AllItems> combineName;

		public string[] crossTags;

		[System.Serializable]
		public struct CheckHightDifference
		{
			public bool isCheckDif;
			public Vector3 rayOffSet;
			public float maxHeightDif;
		}

		#endregion

		public void Place () {
			// Placing also calls Place on the sibling PlaceAble components other than PlaceItems,
			// which keeps this and any second PlaceItem from calling each other again.
			foreach (var item in GetComponents<PlaceAble>()) {
				if (!(item is PlaceItem)) {
					Debug.LogWarning ("Place()");
					item.Place ();	
				}
			}

			if (enableTriggers)
			{
				EnableTriggers();
			}

			// Place reads addMeshColider.Length and iterates activate, so both arrays must be
			// assigned.
			if (addMeshColider.Length > 0) {
				AddMeshCollider();
			}

			foreach (var item in activate) {
				item.SetActive (true);
			}
		}

		public bool enableTriggers = true;
		public bool isCheckCollisions = true;
		public bool isCheckDif;
		public Vector3 rayOffSet;
		public float maxHeightDif;

		public void AddMeshCollider() {
			List<BoxCollider> allBoxColliders = new List<BoxCollider>() ;
			BoxCollider boxCollider = this.GetComponent<BoxCollider>();
			if (boxCollider != null){
				allBoxColliders.Add ( boxCollider);
			}
			foreach (var item in this.GetComponentsInChildren<BoxCollider>()) {
				allBoxColliders.Add (item);
			}
			foreach (var item in addMeshColider) {
				// Destroy takes effect at the end of the frame, so for that frame the object has
				// both its old collider and the new MeshCollider. Only the first Collider found on
				// each object is removed.
				Destroy(item.GetComponent<Collider>());
				item.AddComponent<MeshCollider>(); 
			}
		}


		public void EnableTriggers(){
			List<BoxCollider> allBoxColliders = new List<BoxCollider>() ;
			BoxCollider boxCollider = this.GetComponent<BoxCollider>();
			if (boxCollider != null)
			{
				allBoxColliders.Add(boxCollider);
			}

			foreach (var item in this.GetComponentsInChildren<BoxCollider>()) {
				allBoxColliders.Add(item);
			}

			// Setting isTrigger to false makes these colliders solid. GetComponentsInChildren also
			// returns the root's own collider.
			foreach (BoxCollider collider in allBoxColliders) {
				collider.isTrigger = false;
			}
		}
	}
}
