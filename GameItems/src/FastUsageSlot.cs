/*
 * Quick-use slot view: UpdateSlot marks it filled and always refreshes the count text, but reloads
 * the sprite only when the id changes; SetActive opens the context menu at this slot for the
 * item's type.
 */
using GameEvents;
using GameItems;
using UnityEngine;
using UnityEngine.UI;

public class FastUsageSlot : BaseSlot
{
    public override void UpdateSlot(int id, int count)
    {
        image.color = Color.white;
        isEmpty = false;
        SetActiveCountText(true);

        this.count = count;
        if (countText != null)
        {
            countText.text = count.ToString();
        }


        if (this.id == id)
            return;

        this.id = id;

        _typeItem = (AllItems)id;
        nameRes = _typeItem.ToString();

        image.sprite = DB_Core.GetItemSprite(nameRes);

    }

    public override void SetActive()
    {
        GameItems.ContextMenu.Instance.SetActive(this.transform, DataService.GetItemData(id).itemType, id);
    }
}
