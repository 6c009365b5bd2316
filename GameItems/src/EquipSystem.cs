/*
 * Tracks equipped items in equipedItems, mapping each EquipReference slot to the item id in it,
 * and keeps the inventory, the hand-held weapon model and PlayerAttack in step. Equipping through
 * onEquip first empties the same slot, takes one item from the inventory and, for weapons, spawns
 * the model in a hand. Weapon durability lives in equipedItemDurability while equipped and goes
 * back to the inventory record on unequip or break.
 */
using GameEvents;
using GameItems;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EquipSystem : MonoBehaviour
{
    public Dictionary<EquipReference, int> equipedItems = new Dictionary<EquipReference, int>();
    private static EquipSystem instance;

    [SerializeField]
    private List<DB_Item> nearestDrop;

    public Transform rightHand;
    public Transform leftHand;

    [Tooltip("Экипированное оружие")]
    [SerializeField]
    private GameObject _weaponEquiped;

    public DB_Item db_item;

    public float equipedItemDurability;

    private IEnumerator torchDestroy;

    public static EquipSystem Instance
    {
        get
        {
            // Falls back to a scene search when accessed before Awake has assigned the instance.
            return instance ?? (instance = FindObjectOfType<EquipSystem >());
        }
    }

    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        EventManager.Instance.onEquip += equip;
        EventManager.Instance.unequipItem += UnequipItem;
    }
    void OnDisable()
    {
        EventManager.Instance.onEquip -= equip;
        EventManager.Instance.unequipItem -= UnequipItem;
    }
    private void equip(int id) {
        EquipItem(id);
        Interface_Equip.instance.Refresh();
    }


    public void AddDrop(DB_Item item)
    {
        nearestDrop.Add(item);
    }
    
    public void UnequipItem(object sender, ItemData  equipReference)
    {
        foreach (KeyValuePair<EquipReference, int> item in equipedItems)
        {
            if (item.Key != equipReference.equip)
                continue;

            equipedItems.Remove(item.Key);
            if (equipReference.CompareItemType(ItemTypes.Weapon))
                unEquipWeapon();
            else {
                Debug.Log("UnequipItem" + item.Value);
                 InventoryDB.inventoryDB.AddItem(item.Value, 1);
               }
            // Leaving the loop right after Remove is required, since continuing to enumerate a
            // Dictionary changed during foreach throws InvalidOperationException.
            break;
        }

    }

    public void EquipItem(int id)
    {
        if (id == 0)
            return;

        ItemData data = DataService.GetItemData((AllItems)id);
        // Frees the slot first: Dictionary.Add below throws on a key already present, and the old
        // item goes back to the inventory.
        UnequipItem(this, data);
        equipedItems.Add(data.equip, id);
        //removeItem from inventory
        InventoryDB.inventoryDB.RemoveItem(id, 1);

        if (data.CompareItemType(ItemTypes.Weapon))
            EquipWeapon(data, id);
    }

    /// <summary>
    /// Used when restoring: it neither unequips nor removes the item from the inventory, and Add
    /// throws if the slot is already taken.
    /// </summary>
    public void EquipItemFromSave(int id)
    {
        if (id == 0)
            return;

        ItemData data = DataService.GetItemData((AllItems)id);

        equipedItems.Add(data.equip, id);

        if (data.CompareItemType(ItemTypes.Weapon))
            EquipWeapon(data, id);
    }

	public void EquipWeapon(ItemData item, int id)
	{
		Transform equipSlot = (item.hand == EquipHand.Left) ? leftHand : rightHand;

        // Equipping the bucket makes the GameWater item pickable; both unequip paths turn this off
        // again.
        if (id == (int)AllItems.Bucket)
        {
            GameWater.instance.GetComponent<DB_Item>().isPickupAble = true;
        }


        // The prefab is loaded from Resources by the item's name under Items and parented to the
        // chosen hand below, so it follows that hand.
        _weaponEquiped = SmartPool.Instance.Spawn((Resources.Load("Items/" + DB_Core.IdToName(id)) as GameObject), equipSlot.transform.position, equipSlot.transform.rotation);

        db_item = _weaponEquiped.GetComponent<DB_Item>();
        db_item.isPickupAble = false;

        Debug.Log("db_item id:" + db_item.id);

        PlayerAttack.instance.addDamage = item.damageScores;
        PlayerAttack.instance.damageType = item.damageType;
        PlayerAttack.instance.weaponType = item.attackType;
        PlayerAttack.instance.anim.SetFloat("Armed", 1f);

        equipedItemDurability = InventoryDB.inventoryDB.GetRecord(id).durability;
        // A stored durability of zero or less is treated as a fresh item with full durability of
        // 300.
        if (equipedItemDurability <= 0)
            equipedItemDurability = 300;

        _weaponEquiped.transform.SetParent(equipSlot.transform);
        // The attack button gets durability as a fraction of 300; for example 150 shows as 0.5.
        Interface_AttackButton.instance.SetInfo(equipedItemDurability/300, db_item.GetItemSprite());
        
    }

    public void unEquipWeapon()
    {
        if (_weaponEquiped == null)
            return;
        GameWater.instance.GetComponent<DB_Item>().isPickupAble = false;
        PlayerAttack.instance.anim.SetFloat("Armed", 0f);
        PlayerAttack.instance.addDamage = 0;
        PlayerAttack.instance.damageType = DamageType.Null;
        PlayerAttack.instance.weaponType = WeaponType.Null;

        // Returns the weapon to the inventory and stores its remaining durability, truncated to
        // int, on that record.
        InventoryDB.inventoryDB.AddItem(db_item.id, db_item.count);
        InventoryDB.inventoryDB.SetDurability(db_item.id, (int)equipedItemDurability);

        Interface_AttackButton.instance.Disable();
        SmartPool.Instance.Despawn(_weaponEquiped);
        _weaponEquiped = null;
    }
    
    public void DestroyWeapon() {
        PlayerAttack.instance.anim.SetFloat("Armed", 0f);
        GameWater.instance.GetComponent<DB_Item>().isPickupAble = false;
        PlayerAttack.instance.addDamage = 0;
        PlayerAttack.instance.damageType = DamageType.Null;
        PlayerAttack.instance.weaponType = WeaponType.Null;

        // A broken weapon is not added back to the inventory; only its record's durability is set
        // to 0 and its slot is freed.
        InventoryDB.inventoryDB.SetDurability(db_item.id, 0);
        equipedItems.Remove(DataService.GetItemData(db_item.id).equip);

        SmartPool.Instance.Despawn(_weaponEquiped);
        _weaponEquiped = null;
    }

    public void DisDurability(float disDurability)
    {
        if (_weaponEquiped == null)
            return;
        // For example, 300 durability worn by 10 per call breaks the weapon on the 30th call.
        equipedItemDurability-=disDurability;

        if (equipedItemDurability <= 0)
        {
            
            DestroyWeapon();
            EventManager.Instance.OnAttackComplete(0f);

        }
            
    }

    

   
}
