/*
 * Tests heating at the cooking pot, cooking and crafting through their tabs, and placing items in
 * the world. Start loads the game scene and caches the interface controller, the pot and the
 * placing system, so every test needs it, or CookAtThePot, before touching those fields. Trigger
 * stands in for physics by sending trigger messages to the pot with the player's or the campfire's
 * collider. Text and Ingredients read a panel's UI by child name so that assertions can compare
 * plain strings.
 */
using System.Linq;
using GameCook;
using GameItems;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CookingTests : SceneTest
{
	/// <summary>
	/// These stay null until Start runs.
	/// </summary>
	InterfaceController ic;
	CookingPot pot;
	PlacingItemSystem placing;
	DataService inv { get { return InventoryDB.inventoryDB; } }

	void Start ()
	{
		Load ("GameScene", 0.5f);
		ic = InterfaceController.Instance;
		pot = Scenes.pot.GetComponent<CookingPot> ();
		placing = PlacingItemSystem.Instance;
	}

	/// <summary>Opens the player's panel on the tab, as its buttons do.</summary>
	T Open<T> (T tab) where T : Component
	{
		// Makes panel 0 active before the tab, in that order, and returns the tab so a call can
		// both open it and keep it.
		ic.SetActivePanel (ic.Panels [0]);
		ic.SetActiveTab (tab.gameObject);
		return tab;
	}

	T Slot<T> (GameObject container, AllItems item) where T : BaseSlot
	{
		// First throws if no slot carries the item's id, so a missing slot fails the test
		// outright.
		return container.GetComponentsInChildren<T> ().First (s => s.id == (int)item);
	}

	int Count (AllItems item) { return inv.GetRecord ((int)item).count; }

	/// <summary>
	/// Looks only among the panel's direct children for the given name.
	/// </summary>
	string Text (Component panel, string name) { return panel.transform.Find (name).GetComponent<Text> ().text; }

	string Ingredients (Component panel)
	{
		// Each ingredient slot becomes its item type, an x and its count text, joined by commas.
		// For example, one meat and 50 fire read "Meatx1,Firex50".
		return string.Join (",", panel.transform.Find ("Ingredients").GetComponentsInChildren<BaseSlot> ().Select (s => s._typeItem + "x" + s.countText.text));
	}

	void Trigger (GameObject go, string message, string collider = "Player")
	{
		// "Player", the default, sends the player's collider; any other name sends the campfire's.
		go.SendMessage (message, (collider == "Player" ? Scenes.player : Scenes.campfire).GetComponent<Collider> ());
	}

	[Fact]
	public void PotHeatsWhileALitFireIsInItsTriggerAndShowsToThePlayer ()
	{
		Start ();
		// The campfire comes in unlit, then a lit copy of it joins.
		GameObject lit = Object.Instantiate (Scenes.campfire);
		// The original campfire is put out and enters first, and only afterwards does the lit copy
		// enter. Reaching 5 after 4.5 s more therefore shows that the unlit fire gave no heat.
		Scenes.campfire.GetComponent<GameFire> ().SetFire (false);
		Trigger (Scenes.pot, "OnTriggerEnter", "Fire");
		StandIn.Run (1f);
		Scenes.pot.SendMessage ("OnTriggerEnter", lit.GetComponent<Collider> ());
		StandIn.Run (4.5f);
		Assert.Equal (5, pot.temperature);
		Trigger (Scenes.pot, "OnTriggerEnter");
		Assert.True (ic.cookingButton.activeSelf);
		Open (CookingSystem.instance);
		StandIn.Run (1.5f);
		// The cooking tab shows the pot's current temperature as plain text.
		Assert.Equal (pot.temperature.ToString (), Text (CookingSystem.instance, "Temperature"));
		Trigger (Scenes.pot, "OnTriggerExit", "Fire");
		float t = pot.temperature;
		StandIn.Run (3f);
		// Once the exit is sent for the original campfire, the temperature holds for 3 s.
		Assert.Equal (t, pot.temperature);
		Trigger (Scenes.pot, "OnTriggerExit");
		Assert.False (ic.cookingButton.activeSelf);
		Assert.Empty (errors);
	}

	[Theory]
	[InlineData (true, 3f, 3f)]
	[InlineData (false, 300f, 0f)]
	public void PotStopsAtItsMaximumAndOnlyALitFireHeatsIt (bool lit, float max, float expected)
	{
		Start ();
		Scenes.campfire.GetComponent<GameFire> ().SetFire (lit);
		pot.maxTemperature = max;
		Trigger (Scenes.pot, "OnTriggerEnter", "Fire");
		StandIn.Run (6f);
		// A lit fire stops at the pot's maximum of 3 within 6 s. An unlit one leaves the pot at 0
		// even with a maximum of 300.
		Assert.Equal (expected, pot.temperature);
	}

	/// <summary>At the pot with the given meat and heat, the cooking tab open, roasted meat chosen or not.</summary>
	CookingSystem CookAtThePot (int meat, float heat, bool choose)
	{
		Start ();
		inv.AddItem ((int)AllItems.Meat, meat);
		pot.temperature = heat;
		Trigger (Scenes.pot, "OnTriggerEnter");
		CookingSystem cook = Open (CookingSystem.instance);
		InventoryDB db = InventoryDB.instance;
		// Builds the cooking slots for all item types before one is chosen, so the roasted meat
		// slot exists to select.
		db.CreatingCraftSlots<CookingSlot> (ic.containerCooking.transform, InventoryDB.cookDB, db.prefabSlotCook, ItemTypes.all);
		if (choose)
			Slot<CookingSlot> (ic.containerCooking, AllItems.RoastedMeat).SetActive ();
		return cook;
	}

	[Fact]
	public void CookingRoastedMeatGivesTenAndTakesTheMeatAndTheHeat ()
	{
		CookingSystem cook = CookAtThePot (1, 60f, true);
		Assert.Equal ("Roasted Meat", Text (cook, "ItemName"));
		Assert.Equal ("Meatx1,Firex50", Ingredients (cook));
		cook.CookButton ();
		Assert.Equal (10, Count (AllItems.RoastedMeat));
		Assert.Equal (0, Count (AllItems.Meat));
		// The recipe takes 50 of the pot's heat, so 60 becomes 10, and its one meat yields 10
		// roasted meat.
		Assert.Equal (10f, pot.temperature);
		Assert.Empty (errors);
	}

	[Theory]
	[InlineData (0, 60f, true, "Not enough resources!")]
	[InlineData (1, 49f, true, "Not enough resources!")]
	[InlineData (1, 60f, false, "Select what you want to craft.")]
	public void CookingWithoutMeatHeatOrRecipeShowsTheErrorAndChangesNothing (int meat, float heat, bool choose, string error)
	{
		CookingSystem cook = CookAtThePot (meat, heat, choose);
		cook.CookButton ();
		Transform dialog = ErrorDialog.instance.transform.Find ("ErrorDialog");
		Assert.True (dialog.gameObject.activeSelf);
		// StartsWith allows more text after the message. Each row sits one short of the recipe, or
		// chooses nothing, and the asserts below check that meat, heat and output are all
		// untouched.
		Assert.StartsWith (error, Text (dialog, "Text"));
		Assert.Equal (0, Count (AllItems.RoastedMeat));
		Assert.Equal (meat, Count (AllItems.Meat));
		Assert.Equal (heat, pot.temperature);
	}

	[Fact]
	public void CraftListHoldsOneSlotPerRecipeOfTheTypeAndShowsTheChosenOne ()
	{
		Start ();
		CraftManager craft = Open (CraftManager.instance);
		InventoryDB db = InventoryDB.instance;
		Transform root = ic.containerCraft.transform;
		db.CreatingCraftSlots<CraftSlot> (root, InventoryDB.craftDB, db.prefabSlotCraft, ItemTypes.all);
		// All item types give 17 children under the craft container.
		Assert.Equal (17, root.childCount);
		db.CreatingCraftSlots<CraftSlot> (root, InventoryDB.craftDB, db.prefabSlotCraft, ItemTypes.Weapon);
		CraftSlot[] slots = root.GetComponentsInChildren<CraftSlot> ();
		// Rebuilding for Weapon leaves 7 craft slots found under the root, each of them of weapon
		// type.
		Assert.Equal (7, slots.Length);
		Assert.All (slots, s => Assert.True (DataService.GetItemData (s.id).CompareItemType (ItemTypes.Weapon)));
		Slot<CraftSlot> (ic.containerCraft, AllItems.Axe).SetActive ();
		Assert.Equal ("Axe", Text (craft, "ItemName"));
		// Choosing the axe shows its name and its recipe of two sticks, one sharp stone and one
		// rope.
		Assert.Equal ("Stickx2,SharpStonex1,Ropex1", Ingredients (craft));
	}

	[Fact]
	public void PlacingCampfiresGoesOnWhileStockRemainsAndKeepsThePlacedOnes ()
	{
		Start ();
		inv.AddItem ((int)AllItems.Campfire, 2);
		// The inventory container's parent serves as the tab to open.
		Open (ic.containerInventory.transform.parent);
		InventoryDB.instance.CreatingInventorySlots ();
		Slot<InventorySlot> (ic.containerInventory, AllItems.Campfire).SetActive ();
		Tap (GameItems.ContextMenu.Instance, "Place");
		// Starting to place takes one campfire from stock at once, so 2 becomes 1.
		Assert.Equal (1, Count (AllItems.Campfire));
		Assert.True (ic.placing.activeSelf);
		StandIn.Run (0.2f);
		GameObject first = placing.placingItem;
		// Compared to one decimal place: the first campfire is held about 2.6 ahead along z.
		Assert.Equal (2.6f, first.transform.position.z, 1);
		Tap (ic.placing.transform, "Accept");
		// Accepting makes the collider solid, lights the fire and registers the object for saving.
		// A second campfire is then made from the remaining stock, which leaves the count at 0.
		Assert.False (first.GetComponent<BoxCollider> ().isTrigger);
		Assert.True (first.GetComponent<GameFire> ().IsFire ());
		Assert.Contains (first, SaveController.instance.objects);
		GameObject second = placing.placingItem;
		Assert.NotSame (first, second);
		Assert.Equal (0, Count (AllItems.Campfire));
		// The view still meets the first campfire, which the second would overlap.
		StandIn.Run (0.2f);
		placing.AcceptPlaceItem ();
		Assert.Same (second, placing.placingItem);
		Scenes.cameraRig.transform.rotation = Quaternion.Euler (0f, 180f, 0f);
		StandIn.Run (0.2f);
		placing.AcceptPlaceItem ();
		// Facing away from the first campfire lets the second be placed. With no stock left,
		// placing ends and its panel hides.
		Assert.Null (placing.placingItem);
		Assert.False (ic.placing.activeSelf);
		Assert.True (second.activeSelf);
		Assert.Equal (2, SaveController.instance.objects.Count);
		Assert.Equal (0, Count (AllItems.Campfire));
		// No placing loop outlives the placing.
		StandIn.Run (0.1f);
		Assert.False (Logged ("placingItem == null"));
		Assert.Empty (errors);
	}

	[Fact]
	public void PlacementsThatBreakARuleStayAndCancelReturnsThem ()
	{
		Start ();
		inv.AddItem ((int)AllItems.Wall, 1);
		inv.AddItem ((int)AllItems.Foundation, 2);
		placing.Place ((int)AllItems.Wall);
		StandIn.Run (0.2f);
		placing.AcceptPlaceItem ();
		// A wall on its own is refused with this message, and it stays as the placing item.
		Assert.Equal ("This object should be combined!", Text (ErrorDialog.instance.transform.Find ("ErrorDialog"), "Text"));
		// Another item returns the wall; the foundation, aimed at the ground, stays there and its mesh part gets a mesh collider.
		Scenes.cameraRig.transform.rotation = Quaternion.Euler (0f, 180f, 0f);
		// Tilting the first-person camera toward a ground point puts the foundation exactly on
		// that point after 0.5 s.
		Scenes.fpCamera.transform.LookAt (new Vector3 (0f, 1f, -5f));
		placing.Place ((int)AllItems.Foundation);
		// Starting to place the foundation returned the pending wall to stock.
		Assert.Equal (1, Count (AllItems.Wall));
		GameObject first = placing.placingItem;
		StandIn.Run (0.5f);
		Assert.Equal (new Vector3 (0f, 1f, -5f), first.transform.position);
		placing.AcceptPlaceItem ();
		Assert.NotNull (first.transform.Find ("Mesh").GetComponent<MeshCollider> ());
		// The camera's tilt is reset so the next aim follows only the rig's turn.
		Scenes.fpCamera.transform.localRotation = Quaternion.identity;
		// The next one, aimed over the lake, lacks ground below.
		Scenes.player.transform.position = Scenes.shore;
		Scenes.cameraRig.transform.rotation = Quaternion.Euler (0f, 90f, 0f);
		GameObject next = placing.placingItem;
		StandIn.Run (0.2f);
		placing.AcceptPlaceItem ();
		Assert.Same (next, placing.placingItem);
		// The refusal shows up only as a logged line naming IsHightDifference; the pending
		// foundation stays, and only the first one is registered for saving.
		Assert.True (Logged ("IsHightDifference"));
		Assert.Single (SaveController.instance.objects);
		Tap (ic.placing.transform, "Cancel");
		placing.CancelPlaceItem ();
		Assert.False (next.activeSelf);
		// Of the 2 foundations, one was placed and the pending one comes back on cancel, which
		// leaves 1.
		Assert.Equal (1, Count (AllItems.Foundation));
		Assert.False (ic.placing.activeSelf);
	}
}
