/*
 * Drives equipment and combat through the loaded game scene. Start loads the scene, turns the
 * camera rig to face a target and equips an item through the inventory panel and its context menu.
 * Hold then presses and releases Attack through CnInputManager while StandIn.Run lets the scene
 * play on. Assertions read the inventory records, the hand and durability in the equip system, the
 * attack button's fill and icon, and the targets' HP. Every test calls Start first, because Equip
 * and the singleton properties need the scene loaded, and most end by asserting that errors stayed
 * empty.
 */
using System.Linq;
using CnControls;
using GameItems;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Equipment and combat in the game scene: the player at the origin faces the tree (yaw 0) or the rock (yaw 90).
/// </summary>
public class CombatTests : SceneTest
{
	/// <summary>
	/// These are read on each use rather than cached, so after Load they name the singletons of the
	/// freshly loaded scene.
	/// </summary>
	EquipSystem equip { get { return EquipSystem.Instance; } }
	PlayerAttack attack { get { return PlayerAttack.instance; } }
	Interface_AttackButton button { get { return Interface_AttackButton.instance; } }

	/// <summary>
	/// Gives the inventory record for the item's id; the tests read its count and the durability
	/// stored with it.
	/// </summary>
	static InventoryDB_Record Record (AllItems item) { return InventoryDB.inventoryDB.GetRecord ((int)item); }

	/// <summary>
	/// Counts only loose items lying in the world: a DB_Item with a parent, such as the axe held
	/// under the right hand, is left out.
	/// </summary>
	static int Count (AllItems item) { return Object.FindObjectsOfType<DB_Item> ().Count (d => d.id == (int)item && d.transform.parent == null); }

	/// <summary>
	/// The yaw turns the camera rig about the vertical axis: 0 faces the tree and 90 faces the
	/// rock. The item is equipped only after the scene has loaded.
	/// </summary>
	void Start (AllItems item, float yaw = 0f)
	{
		Load ("GameScene", 0.5f);
		Scenes.cameraRig.transform.rotation = Quaternion.Euler (0f, yaw, 0f);
		Equip (item);
	}

	/// <summary>The item is given, chosen in the opened inventory and equipped from its context menu.</summary>
	void Equip (AllItems item)
	{
		// Adds one item first, so the inventory has a slot for it to select. Equipping then takes
		// it out again, which leaves the count at 0.
		InventoryDB.inventoryDB.AddItem ((int)item, 1);
		InterfaceController.Instance.SetActivePanel (0);
		foreach (InventorySlot s in InterfaceController.Instance.containerInventory.GetComponentsInChildren<InventorySlot> ())
			if (s.id == (int)item) s.SetActive ();
		Tap (GameItems.ContextMenu.Instance, "Equip");
		InterfaceController.Instance.SetActivePanel (1);
		// A short run after switching to panel 1 lets the equip settle before the caller presses
		// Attack or asserts.
		StandIn.Run (0.1f);
	}

	/// <summary>
	/// Presses Attack for the given seconds, releases it, then runs on for after seconds so the
	/// swing's effects land. For example, Hold (0.2f) is 0.2 s held plus 0.5 s idle.
	/// </summary>
	void Hold (float seconds, float after = 0.5f)
	{
		CnInputManager.SetButton ("Attack", true);
		StandIn.Run (seconds);
		CnInputManager.SetButton ("Attack", false);
		StandIn.Run (after);
	}

	[Fact]
	public void EquipPutsTheAxeInHandAndUnequipReturnsItWithItsDurability ()
	{
		Start (AllItems.Axe);
		Assert.Equal (0, Record (AllItems.Axe).count);
		Assert.Equal ((int)AllItems.Axe, equip.rightHand.GetComponentInChildren<DB_Item> ().id);
		Assert.Equal (10, attack.addDamage);
		Assert.Equal (DamageType.Tree, attack.damageType);
		Assert.Equal (WeaponType.Melee, attack.weaponType);
		Assert.True (button.fill.enabled);
		// A fresh axe is at full durability, so the button fill starts at 1.
		Assert.Equal (1f, button.fill.fillAmount);
		Assert.Equal ("Axe", button.icon.sprite.name);
		EquipSlot slot = Interface_Equip.instance.weapon;
		Assert.Equal ("Axe", slot.image.sprite.name);

		Hold (0.2f);
		Interface_Equip.instance.Unequip (slot);
		Assert.Equal (1, Record (AllItems.Axe).count);
		// One 0.2 s hold against the tree wears 2 of the full 300, and unequipping writes the
		// remaining 298 back into the record.
		Assert.Equal (298, Record (AllItems.Axe).durability);
		Assert.Null (equip.rightHand.GetComponentInChildren<DB_Item> ());
		Assert.Equal (WeaponType.Null, attack.weaponType);
		Assert.False (button.fill.enabled);
		Assert.True (slot.isEmpty);
		Equip (AllItems.Axe);
		// Re-equipping the same record brings its stored 298 back, so wear survives a trip through
		// the inventory.
		Assert.Equal (298f, equip.equipedItemDurability);
		Assert.Empty (errors);
	}

	[Theory]
	[InlineData (AllItems.Axe, AllItems.PickAxe, EquipReference.Weapon)]
	[InlineData (AllItems.Hood, AllItems.LeatherHood, EquipReference.Head)]
	public void EquippingATakenPositionReturnsWhatWasThere (AllItems first, AllItems second, EquipReference position)
	{
		Start (first);
		Equip (second);
		Assert.Equal (1, Record (first).count);
		Assert.Equal (0, Record (second).count);
		// Single also checks that exactly one slot serves the position.
		Assert.Equal ((int)second, Interface_Equip.instance.slots.Single (s => s.equip == position).id);
		// The pickaxe, as a weapon, sets the Rock damage type; the hoods change no damage type and
		// leave Null.
		Assert.Equal (position == EquipReference.Weapon ? DamageType.Rock : DamageType.Null, attack.damageType);
		// Unequip on an empty slot takes nothing off.
		Interface_Equip.instance.Unequip (Interface_Equip.instance.slots.First (s => s.id == 0));
		Assert.Equal ((int)second, equip.equipedItems [position]);
	}

	[Fact]
	public void HeldAttackSwingsTheAxeIntoTheTree ()
	{
		Start (AllItems.Axe);
		Hold (0.2f);
		// One right-type swing takes the tree from 100 to 89, so the axe deals 11 here. The start
		// of 100 follows from the bow test, where 5 damage leaves 95.
		Assert.Equal (89, Scenes.tree.GetComponent<Tree> ().HP);
		Assert.Equal (298f, equip.equipedItemDurability);
		Assert.Equal (298f / 300f, button.fill.fillAmount, 4);
		Assert.Equal ("Tree", Interface_TargetInfo.instance.targetName.text);
		// The target info fill of 0.89 matches 89 HP out of 100.
		Assert.Equal (0.89f, Interface_TargetInfo.instance.fill.fillAmount, 4);
		Assert.Equal ("HitTree", attack._audioSource.lastPlayed.name);
		Assert.Empty (errors);
	}

	[Fact]
	public void AtTheWrongTargetTheAxeDealsAThirdWearsDoubleAndBreaksAtZero ()
	{
		Start (AllItems.Axe, 90f);
		Rock rock = Scenes.rock.GetComponent<Rock> ();
		Hold (0.2f);
		// At the wrong target the 11 damage becomes 3 by integer division, taking the rock from 50
		// to 47. The wear doubles from 2 to 4, taking durability from 300 to 296.
		Assert.Equal (47, rock.HP);
		Assert.Equal (296f, equip.equipedItemDurability);
		Assert.Equal ("HitRock", attack._audioSource.lastPlayed.name);

		// With only 4 left, one more wrong-target swing wears durability to 0, so the axe breaks
		// in the same hold that takes the rock from 47 to 44.
		equip.equipedItemDurability = 4f;
		Hold (0.2f);
		Assert.Equal (44, rock.HP);
		Assert.Null (equip.rightHand.GetComponentInChildren<DB_Item> ());
		Assert.Equal (WeaponType.Null, attack.weaponType);
		Assert.False (button.fill.enabled);
		Assert.Equal (0, Record (AllItems.Axe).durability);
		Equip (AllItems.Axe);
		// Equip adds a new axe, and that axe comes at the full 300 even though the broken one's
		// record reads 0.
		Assert.Equal (300f, equip.equipedItemDurability);
		Assert.Empty (errors);
	}

	[Fact]
	public void RockDropsAFragmentEachPeriodAndAFallenTreeDropsLogs ()
	{
		Start (AllItems.PickAxe, 90f);
		Hold (0.2f);
		Assert.Equal (0, Count (AllItems.Stone));
		Hold (0.2f);
		// The first hold drops no stone and the second drops one. The comparison with null uses
		// Unity's overloaded equality below, so a destroyed rock compares equal to null.
		Assert.Equal (1, Count (AllItems.Stone));
		Scenes.rock.GetComponent<Rock> ().HP = 11;
		Hold (0.2f);
		Assert.True (Scenes.rock == null);

		Equip (AllItems.Axe);
		Scenes.cameraRig.transform.rotation = Quaternion.identity;
		// Yaw 0 faces the tree again. With HP set to 11, one right-type axe hit fells it.
		Scenes.tree.GetComponent<Tree> ().HP = 11;
		Hold (0.2f, 0.25f);
		Assert.True (Scenes.tree == null);
		// Once the standing tree is gone, a Tree component is still found on a falling object with
		// gravity on. Its logs appear only when it touches the terrain trigger.
		Tree falling = Object.FindObjectOfType<Tree> ();
		Assert.True (falling.GetComponent<Rigidbody> ().useGravity);
		Assert.Equal (0, Count (AllItems.Log));
		falling.SendMessage ("OnTriggerEnter", Scenes.terrain.GetComponent<Collider> ());
		Assert.Equal (3, Count (AllItems.Log));
		Assert.False (falling.gameObject.activeSelf);
		Assert.Empty (errors);
	}

	[Fact]
	public void BowZoomsWhileHeldAndShootsOneArrowOnRelease ()
	{
		Start (AllItems.Bow);
		Camera camera = SettingsController.Instance.FPCamera;
		Hold (0.2f);
		Text tip = Object.FindObjectOfType<TipsController> ().transform.Find ("Tip").GetComponentInChildren<Text> ();
		// With no arrows the bow shows this tip instead of firing.
		Assert.Equal ("Not enough arrows.", tip.text);

		InventoryDB.inventoryDB.AddItem ((int)AllItems.Arrows, 3);
		CnInputManager.SetButton ("Attack", true);
		StandIn.Run (0.5f);
		float held = camera.fieldOfView;
		int arrows = Record (AllItems.Arrows).count;
		CnInputManager.SetButton ("Attack", false);
		StandIn.Run (0.5f);
		// While held, the field of view zooms below 50 and no arrow is used yet. After release it
		// returns to 60 and one of the 3 arrows is spent.
		Assert.True (held < 50f);
		Assert.Equal (3, arrows);
		Assert.Equal (60f, camera.fieldOfView);
		Assert.Equal (2, Record (AllItems.Arrows).count);
		// The arrow flies ahead into the tree: 16 damage of the wrong type deals 5.
		Assert.Equal (95, Scenes.tree.GetComponent<Tree> ().HP);
		Assert.Empty (errors);
	}

	[Fact]
	public void TorchLightsBurnsDownAndGoesOutForAnotherWeapon ()
	{
		Start (AllItems.Torch);
		SimpleGameFire fire = equip.db_item.GetComponent<SimpleGameFire> ();
		// Each Attack call toggles the torch: the first lights it, the second puts it out and the
		// third lights it again.
		UserControl.Instance.Attack ();
		StandIn.Run (2f);
		Assert.True (fire.IsFire ());
		// About 1 durability burns per second, so 2 s of burning leaves 298 within half a unit.
		Assert.InRange (equip.equipedItemDurability, 297.5f, 298.5f);

		UserControl.Instance.Attack ();
		StandIn.Run (1f);
		float left = equip.equipedItemDurability;
		Assert.False (fire.IsFire ());
		StandIn.Run (1f);
		// An unlit torch does not wear, so durability holds across the extra second.
		Assert.Equal (left, equip.equipedItemDurability);

		UserControl.Instance.Attack ();
		StandIn.Run (1f);
		Equip (AllItems.Axe);
		Assert.False (fire.IsFire ());
		// Equipping the axe puts the lit torch out. The integer record loses about one more unit
		// for the second it burned, which puts it 1 to 2 below the truncated left.
		Assert.InRange (Record (AllItems.Torch).durability, (int)left - 2, (int)left - 1);
		// Taken off while it burns, a torch wears no more.
		Equip (AllItems.Torch);
		UserControl.Instance.Attack ();
		StandIn.Run (0.5f);
		Interface_Equip.instance.Unequip (Interface_Equip.instance.weapon);
		float kept = equip.equipedItemDurability;
		StandIn.Run (0.5f);
		Assert.Equal (kept, equip.equipedItemDurability);
		Assert.Empty (errors);
	}
}
