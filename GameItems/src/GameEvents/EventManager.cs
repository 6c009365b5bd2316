using System;
using UnityEngine;
using GameItems;

namespace GameEvents
{
	/// <summary>
	/// The game's event hub: systems raise events through its methods and listeners subscribe to
	/// its events, mostly in OnEnable.
	/// </summary>
	public class EventManager : MonoBehaviour
	{
		static EventManager instance;

		public static EventManager Instance
		{
			get
			{
				// Falls back to a scene search when a listener's OnEnable runs before this Awake.
				return instance ?? (instance = FindObjectOfType<EventManager>());
			}
		}

		void Awake()
		{
			instance = this;
		}

		#region Items

		public event IntHandler onEat;
		public event IntHandler onEquip;
		public event EventHandler<ItemData> unequipItem;
		public event IntHandler onItemAdded;
		public event EventHandler<ItemData> addFastSlot;
		public event EventHandler<ItemData> onAddLog;
		public event IntHandler onCookButton;

		public void OnEat(int id)
		{
			if (onEat != null)
				onEat(id);
		}

		public void OnEquip(int id)
		{
			if (onEquip != null)
				onEquip(id);
		}

		/// <summary>
		/// Listeners free the equip position of the given item.
		/// </summary>
		public void OnUnequip(ItemData item)
		{
			if (unequipItem != null)
				unequipItem(this, item);
		}

		public void OnItemAdded(int id)
		{
			if (onItemAdded != null)
				onItemAdded(id);
		}

		public void AddFastSlot(int id, int count)
		{
			if (addFastSlot != null)
				addFastSlot(this, NewItemData(id, count));
		}

		/// <summary>
		/// A count of 0 or less is logged as a failure.
		/// </summary>
		public void OnAddLog(int id, int count)
		{
			if (onAddLog != null)
				onAddLog(this, NewItemData(id, count));
		}

		/// <summary>
		/// The id is the result of the cook recipe chosen.
		/// </summary>
		public void OnCookButton(int id)
		{
			if (onCookButton != null)
				onCookButton(id);
		}

		/// <summary>
		/// A fresh object each time, so listeners never change the shared item data.
		/// </summary>
		static ItemData NewItemData(int id, int count)
		{
			return new ItemData() {
				id = id,
				_typeItem = (AllItems)id,
				nameRes = DB_Core.IdToName(id),
				count = count
			};
		}

		#endregion

		#region Gold

		public event IntHandler addGold;
		public event EventHandler<IntValue> onFinishAddingGold;

		public void AddGold(int value)
		{
			if (addGold != null)
				addGold(value);
		}

		/// <summary>
		/// Carries the new gold total.
		/// </summary>
		public void OnFinishAddingGold(int total)
		{
			if (onFinishAddingGold != null)
				onFinishAddingGold(this, new IntValue() { val = total });
		}

		#endregion

		#region Interface

		public event EventHandler<FloatValue> updateInterfaceEat;
		public event EventHandler<FloatValue> updateInterfaceHealth;
		public event EventHandler<FloatValue> updateInterfaceTemperature;
		public event EventHandler<FloatValue> updateInterfaceWater;
		public event FloatHandler updateInterfaceTime;
		public event StringHandler setTip;
		public event StringHandler setStaticTip;

		/// <summary>
		/// The bar values are fills from 0 to 1.
		/// </summary>
		public void UpdateInterfaceEat(float fill)
		{
			if (updateInterfaceEat != null)
				updateInterfaceEat(this, new FloatValue() { val = fill });
		}

		public void UpdateInterfaceHealth(float fill)
		{
			if (updateInterfaceHealth != null)
				updateInterfaceHealth(this, new FloatValue() { val = fill });
		}

		public void UpdateInterfaceTemperature(float fill)
		{
			if (updateInterfaceTemperature != null)
				updateInterfaceTemperature(this, new FloatValue() { val = fill });
		}

		public void UpdateInterfaceWater(float fill)
		{
			if (updateInterfaceWater != null)
				updateInterfaceWater(this, new FloatValue() { val = fill });
		}

		/// <summary>
		/// The rotation of the clock pointer, in degrees.
		/// </summary>
		public void UpdateInterfaceTime(float rotation)
		{
			if (updateInterfaceTime != null)
				updateInterfaceTime(rotation);
		}

		public void SetTip(string msg)
		{
			if (setTip != null)
				setTip(msg);
		}

		public void SetStaticTip(string msg)
		{
			if (setStaticTip != null)
				setStaticTip(msg);
		}

		/// <summary>
		/// Called before the interface switches to the given panel. A context menu left open on an
		/// item would stay over the new panel, so it is closed.
		/// </summary>
		public void OnSetActiveInterfacePanel(GameObject panel)
		{
			if (GameItems.ContextMenu.Instance != null)
				GameItems.ContextMenu.Instance.Disable();
		}

		/// <summary>
		/// Reports the durability left on the equipped weapon, from 0 to 1, to the attack button; at
		/// 0 the weapon is gone and the button is put away.
		/// </summary>
		public void OnAttackComplete(float durability)
		{
			if (durability <= 0)
				Interface_AttackButton.instance.Disable();
			else
				Interface_AttackButton.instance.SetInfo(durability, EquipSystem.Instance.db_item.GetItemSprite());
		}

		#endregion

		#region Fishing

		public event EmptyHandler onStartFishing;
		public event BoolHandler onFinishFishing;

		public void OnStartFishing()
		{
			if (onStartFishing != null)
				onStartFishing();
		}

		/// <summary>
		/// True for a catch, false for a miss.
		/// </summary>
		public void OnFinishFishing(bool success)
		{
			if (onFinishFishing != null)
				onFinishFishing(success);
		}

		#endregion

		#region Settings

		public event MaterialHandler setWaterMaterial;
		public event BoolHandler setWaterReflection;
		public event BoolHandler setSoundEnabled;

		public void SetWaterMaterial(Material material)
		{
			if (setWaterMaterial != null)
				setWaterMaterial(material);
		}

		public void SetWaterReflection(bool state)
		{
			if (setWaterReflection != null)
				setWaterReflection(state);
		}

		public void SetSoundEnabled(bool state)
		{
			if (setSoundEnabled != null)
				setSoundEnabled(state);
		}

		public event EmptyHandler dryLense;

		/// <summary>
		/// Called when the camera comes up out of the water; the lens effect listens.
		/// </summary>
		public void DryLense()
		{
			if (dryLense != null)
				dryLense();
		}

		#endregion
	}
}
