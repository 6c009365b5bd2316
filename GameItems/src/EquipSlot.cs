/*
 * Equip-slot view: it matches by EquipReference, always hides the count text, and reloads its
 * sprite, looked up by the AllItems enum name of the id, only when the id changes.
 */
using GameEvents;
using GameItems;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class EquipSlot : BaseSlot
{
    public EquipReference equip;

    public bool CheckEquipMatch(EquipReference e)
    {
        if (this.equip == e)
            return true;
        return false;
    }

    public override void SetActive()
    {
    }
    
    public override void UpdateSlot(int id, int count)
    {
        SetActiveCountText(false);
        image.color = Color.white;

        if (this.id == id)
            return;

        this.id = id;

        _typeItem = (AllItems)id;
        nameRes = _typeItem.ToString();

        image.sprite = DB_Core.GetItemSprite(nameRes);
    }

}
