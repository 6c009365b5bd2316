/*
 * Cooking slot that shows an item sprite by id and, when clicked, passes itself to CookingSystem.
 */
using UnityEngine;
using GameItems;

namespace GameCook
{
    public class CookingSlot : BaseSlot
    {
        public override void SetActive()
        {
            CookingSystem.instance.SetInfo(this);
        }

        public override void UpdateSlot(int id,int count)
        {
            Debug.LogWarning(id);
            // An id of 0 is only logged; the slot is still updated with it.
            if (id == 0)
            {
                Debug.LogError("id == 0");
            }
            SetActiveCountText(false);
            image.color = Color.white;
            // The count is hidden and the colour reset before this check, so both happen even when
            // the id hasn't changed.
            if (this.id == id)
                return;
            this.id = id;

            _typeItem = (AllItems)id;
            countText.text = count.ToString();
            nameRes = _typeItem.ToString();
            image.sprite = DB_Core.GetItemSprite(nameRes);
        }
    }
}
