/*
 * A single pop-up item menu reached through the static Instance. SetActive attaches it under the
 * clicked slot, raises onChooseItem, remembers the item id and shows only the buttons that fit the
 * item's types. Each button handler hides the menu and then hands the stored id on to the event
 * manager or the placing system.
 */
using UnityEngine;
using GameEvents;
namespace GameItems
{
	public class ContextMenu : MonoBehaviour 
	{
		public static ContextMenu Instance;
		[SerializeField]
		GameObject eatButton, placeButton, equipButton,throwButton;


		int activeID;
		
		Canvas _canvas;
		/// <summary>
		/// Looked up on first use and cached.
		/// </summary>
		protected Canvas canvas
		{
			get
			{
				if (_canvas == null)
				{
					_canvas = GetComponent<Canvas>();
				}
				return _canvas;
			}
		}
		void Awake()
		{
			ContextMenu.Instance = this;
		}
		public static event IntHandler onChooseItem;
		void OnChooseItem(int id)
		{
			// Without subscribers the event is null and calling it would throw.
			if (ContextMenu.onChooseItem != null)
			{
				ContextMenu.onChooseItem(id);
			}
		}
		public void SetActive(Transform trans, ItemTypes[] types, int id)
		{
			OnChooseItem(id);
			Debug.Log("ContextMenu SetActive " + id);
			this.activeID = id;
			// Parenting under the slot makes the menu follow it; it is raised 100 units and its
			// scale is reset to cancel the new parent's scale.
			transform.SetParent(trans);
			transform.localPosition = Vector3.up*100;
			transform.localScale = Vector3.one;
			canvas.enabled = true;
			eatButton.SetActive(false);
			placeButton.SetActive(false);
			equipButton.SetActive(false);
			// The buttons start hidden, and each matching type turns one on. ThrowAble turns on
			// the place button, and the throw button is never toggled here.
			foreach (var type in types)
			{
				if(type == ItemTypes.Weapon || type == ItemTypes.Armour)
				{
					equipButton.SetActive(true);
				}
				if (type == ItemTypes.Consumable)
				{
					eatButton.SetActive(true);
				}
				if (type == ItemTypes.Constructions)
				{
					placeButton.SetActive(true);
				}
				if (type == ItemTypes.ThrowAble)
				{
					placeButton.SetActive(true);
				}
			}
		}
		public void Disable()
		{
			transform.SetParent(null);
			canvas.enabled = false;
		}

		public void Eat()
		{
			Debug.Log(activeID);
			Disable();
            EventManager.Instance.OnEat(activeID);
		}
		public void Place()
		{
			Disable();
			PlacingItemSystem.Instance.Place(activeID);
		}
		public void Equip()
		{
			Disable();
            // Unequip is raised with the chosen item's data before Equip is raised with its id.
            EventManager.Instance.OnUnequip(DataService.GetItemData(activeID));
            EventManager.Instance.OnEquip(activeID);
		}
	}
}
