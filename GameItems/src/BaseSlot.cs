using UnityEngine;
using UnityEngine.UI;
using GameItems;

/// <summary>
/// Base of the UI slots that show an item: its icon, its count and a background that marks the
/// active slot. Slots come from the SmartPool and go back to it.
/// </summary>
public class BaseSlot : DB_Core, Slot
{
	public Image image;
	public Text countText;
	public Image backGround;
	public Color activeColor = Color.white;
	public bool isEmpty;

	/// <summary>
	/// The background colour from before this slot was made active, put back when another slot
	/// takes over.
	/// </summary>
	Color _backGroundColor;
	bool _isActive;

	/// <summary>
	/// Shows the item and its count; the slots override this where they show less.
	/// </summary>
	public virtual void UpdateSlot(int id, int count)
	{
		isEmpty = false;
		this.id = id;
		this.count = count;
		_typeItem = (AllItems)id;
		nameRes = _typeItem.ToString();
		if (countText != null)
			countText.text = count.ToString();
		image.sprite = GetItemSprite(nameRes);
		image.color = Color.white;
	}

	/// <summary>
	/// Takes an item name as the databases store it, e.g. "Stick" or "Fire".
	/// </summary>
	public void UpdateSlot(string name, int count)
	{
		UpdateSlot(NameToId(name), count);
	}

	/// <summary>
	/// Called when the slot is chosen; the slots override this with their own action.
	/// </summary>
	public virtual void SetActive()
	{
	}

	public void SetActiveCountText(bool state)
	{
		if (countText != null)
			countText.gameObject.SetActive(state);
	}

	/// <summary>
	/// An emptied slot drops its item, so its id reads 0 and the same item can fill it again.
	/// </summary>
	public void SetEmpty(bool state)
	{
		isEmpty = state;
		if (!state)
			return;
		id = 0;
		count = 0;
		image.sprite = null;
		image.color = Color.clear;
		SetActiveCountText(false);
	}

	/// <summary>
	/// The slot held in activeSlot gets its background back, and this slot becomes the active one.
	/// </summary>
	public void ChangeActive(ref BaseSlot activeSlot)
	{
		if (activeSlot != null && activeSlot != this)
			activeSlot.SetBackGroundActive(false);
		activeSlot = this;
		SetBackGroundActive(true);
	}

	void SetBackGroundActive(bool state)
	{
		if (backGround == null || _isActive == state)
			return;
		if (state)
		{
			_backGroundColor = backGround.color;
			backGround.color = activeColor;
		}
		else
			backGround.color = _backGroundColor;
		_isActive = state;
	}

	/// <summary>
	/// Returns the slot to the pool; LoggingSlot invokes it by name.
	/// </summary>
	public void Despawn()
	{
		SmartPool.Instance.Despawn(gameObject);
	}
}
