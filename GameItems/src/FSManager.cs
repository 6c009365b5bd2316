/*
 * Keeps the fast-slot panel in step with the inventory. AllFastSlots and fastUsageSlots are
 * parallel: the slot at index i in the list is mirrored by fastUsageSlots[i], and both are filled
 * together when addFastSlot fires. Each onItemAdded event rechecks inventory counts and empties
 * slots whose item has run out.
 */
using System.Collections.Generic;
using UnityEngine;
using GameItems;

public class FSManager : MonoBehaviour
{
    [SerializeField]
    private List<BaseSlot> AllFastSlots;

    [SerializeField]
    private BaseSlot[] fastUsageSlots;

    private void OnEnable()
    {
        GameEvents.EventManager.Instance.addFastSlot += AddSlotToPanel;
        GameEvents.EventManager.Instance.onItemAdded += RefreshFastSlots;
    }

    private void OnDisable()
    {
        GameEvents.EventManager.Instance.addFastSlot -= AddSlotToPanel;
        GameEvents.EventManager.Instance.onItemAdded -= RefreshFastSlots;
    }


    private void UpdateFastUsageInventory()
    {
        foreach (var itemSlot in AllFastSlots)
        {
            if (!itemSlot.isEmpty && InventoryDB.inventoryDB.GetRecord(itemSlot.id).count < 1)
            {
                itemSlot.SetEmpty(true);
            }
        }
    }

    public void RefreshFastSlots(int id)
    {
        UpdateFastUsageInventory();

        foreach (var itemSlot in fastUsageSlots)
        {
            // Slots with id 0 or less hold nothing and are skipped; the others show the current
            // count or are emptied when it reaches zero.
            if (itemSlot.id > 0)
            {
                if (InventoryDB.inventoryDB.GetRecord(itemSlot.id).count > 0)
                {
                    itemSlot.UpdateSlot(itemSlot.id, InventoryDB.inventoryDB.GetRecord(itemSlot.id).count);
                }
                else
                {
                    itemSlot.SetEmpty(true);
                }
            }
        }
    }

    public void AddSlotToPanel(object sender, ItemData slot)
    {
        Debug.Log("[AddSlotToPanel] ");

        // An item already on the panel is not added a second time.
        if (IsContains(slot.id))
            return;

        foreach (var itemSlot in AllFastSlots)
        {
            if (itemSlot.isEmpty)
            {
                // The first empty slot in the list wins; if none is empty, the item is not placed.
                fastUsageSlots[AllFastSlots.IndexOf(itemSlot)].SetEmpty(false);
                fastUsageSlots[AllFastSlots.IndexOf(itemSlot)].UpdateSlot(slot.id, slot.count);

                itemSlot.UpdateSlot(slot.id, slot.count);
                break;
            }
        }
    }

    private bool IsContains(int id)
    {
        foreach (var itemSlot in AllFastSlots)
        {
            if (itemSlot.id == id)
                return true; ;
        }
        return false;
    }
}
