/*
 * Crafting grid slot that shows an item's sprite by id and, when selected, highlights itself and
 * sends its details to CraftManager.
 */
using GameItems;
using UnityEngine;
using UnityEngine.UI;

public class CraftSlot : BaseSlot 
{

    public static BaseSlot lastCraft;
    public override void UpdateSlot(int id, int count)
    {
        // An unchanged id returns early, so a new count is ignored too.
        if (this.id == id)
            return;
        countText.text = count.ToString();
        // The count is set but kept hidden.
        countText.gameObject.SetActive(false);
        this.id = id;
        _typeItem = (AllItems)id;
        nameRes = _typeItem.ToString();
        image.sprite = DB_Core.GetItemSprite(nameRes);
    }

    public override void SetActive()
    {
        ChangeActive(ref lastCraft);
        backGround.color = activeColor;
        CraftManager.instance.SetInfo(this);
    }
}
