/*
 * Tests picking up, gathering and using items. Aim turns the player camera toward a point and
 * places one touch at the screen center. Pickup holds or releases the Pickup button for a span of
 * simulated time. Count and Add read and change the shared inventory records by item id. Open and
 * Select go through the interface controller the way its buttons do, building slots for a filter
 * and activating one of them. Texts and Buttons flatten slot counts and visible menu buttons into
 * comma-joined strings for assertions.
 */
using System.Linq;
using CnControls;
using GameItems;
using UnityEngine;
using Xunit;

public class InventoryTests : SceneTest
{
	static int Count (AllItems item) { return InventoryDB.inventoryDB.GetRecord ((int)item).count; }

	static void Add (AllItems item, int count) { InventoryDB.inventoryDB.AddItem ((int)item, count); }

	/// <summary>Turns the view to the point and touches the middle of the screen.</summary>
	static void Aim (Vector3 at)
	{
		SettingsController.Instance.GetNPCamera ().transform.LookAt (at);
		// This replaces every touch, so any earlier touch is dropped.
		Input.touches = new[] { new Touch { position = new Vector2 (Screen.width / 2f, Screen.height / 2f) } };
	}

	static void Pickup (bool held, float seconds)
	{
		CnInputManager.SetButton ("Pickup", held);
		StandIn.Run (seconds);
	}

	static string Texts<T> (Component root) where T : BaseSlot
	{
		// The counts follow the hierarchy order of the slots.
		return string.Join (",", root.GetComponentsInChildren<T> ().Select (s => s.countText.text));
	}

	static string Buttons ()
	{
		Transform menu = GameItems.ContextMenu.Instance.transform;
		// Only these three buttons are checked, so the result is empty when none of them is
		// active.
		return string.Join (",", new[] { "Eat", "Place", "Equip" }.Where (b => menu.Find (b).gameObject.activeSelf));
	}

	/// <summary>Opens the player's panel on the inventory tab, as its buttons do.</summary>
	static void Open (int filter)
	{
		InterfaceController.Instance.SetActivePanel (0);
		InterfaceController.Instance.SetActiveTab (InterfaceController.Instance.PlayerTabs [0]);
		InventoryDB.instance.CreatingInventorySlots (filter);
	}

	static InventorySlot Select (AllItems item)
	{
		Open (0);
		// First throws when no slot has the id, so the item has to be in stock before selecting.
		InventorySlot slot = InterfaceController.Instance.containerInventory.GetComponentsInChildren<InventorySlot> ().First (s => s.id == (int)item);
		slot.SetActive ();
		return slot;
	}

	[Fact]
	public void HoldingPickupOverAnAppleAddsItLogsItAndPoolsIt ()
	{
		Load ("GameScene", 0.5f);
		// A fixed seed fixes the random amount. After 0.5 s held nothing is added yet, and after
		// 1.1 s there are one or two apples.
		Random.InitState (3);
		Aim (Scenes.apple.transform.position);
		Pickup (true, 0.5f);
		Assert.Equal (0, Count (AllItems.Apple));
		StandIn.Run (0.6f);
		Assert.InRange (Count (AllItems.Apple), 1, 2);
		Assert.False (Scenes.apple.activeSelf);
		Assert.Same (SmartPool.Instance.transform, Scenes.apple.transform.parent);
		Assert.Equal ("Apple", Texts<LoggingSlot> (Interface_Log.instance));
		// Three seconds after release the log entry has gone.
		Pickup (false, 3f);
		Assert.Equal ("", Texts<LoggingSlot> (Interface_Log.instance));
		Assert.Empty (errors);
	}

	[Fact]
	public void PickupTakesTheSpotJustTouchedAndAnItemWhoseColliderIsOnAChild ()
	{
		Load ("GameScene", 0.5f);
		// The apple's own collider is off, so only the child's offset collider can hit. The extra
		// stationary touch must not be taken as the pickup touch.
		Scenes.apple.GetComponent<Collider> ().enabled = false;
		GameObject stem = new GameObject ("Stem");
		stem.transform.SetParent (Scenes.apple.transform, false);
		stem.AddComponent<BoxCollider> ().center = Vector3.up * 0.25f;
		Aim (Scenes.apple.transform.position);
		// Another finger already rests on the joystick.
		Input.touches = new[] { new Touch { position = new Vector2 (100f, 100f), phase = TouchPhase.Stationary }, Input.touches [0] };
		Pickup (true, 1.1f);
		Assert.False (Scenes.apple.activeSelf);
	}

	[Fact]
	public void WaterCanBePickedUpAgainAfterItsRefreshTime ()
	{
		Load ("GameScene", 0.5f);
		Scenes.player.transform.position = new Vector3 (19.5f, 1f, 0f);
		// The refresh time is 3 s, so a second hold started 0.1 s after release adds nothing. Only
		// after a further 2 s does another hold add a second water.
		Scenes.water.GetComponent<DB_Item> ().Set ("refreshTime", 3f);
		Add (AllItems.Bucket, 1);
		Select (AllItems.Bucket);
		GameItems.ContextMenu.Instance.Equip ();
		InterfaceController.Instance.SetActivePanel (1);
		StandIn.Run (0.1f);
		Aim (new Vector3 (20.5f, 0f, 0f));
		Pickup (true, 1.1f);
		Pickup (false, 0.1f);
		Pickup (true, 1.1f);
		Assert.Equal (1, Count (AllItems.BadWater));
		Pickup (false, 2f);
		Pickup (true, 1.1f);
		Assert.Equal (2, Count (AllItems.BadWater));
	}

	[Fact]
	public void ReleasingAwayCancelsAndAnInstantDoorIsUsedOnceOnRelease ()
	{
		Load ("GameScene", 0.5f);
		Aim (Scenes.apple.transform.position);
		Pickup (true, 0.3f);
		// Moving the aim away before release cancels the pickup, so the apple stays and the count
		// stays 0.
		Aim (new Vector3 (0f, 10f, 10f));
		Pickup (false, 1.5f);
		Assert.True (Scenes.apple.activeSelf);
		Assert.Equal (0, Count (AllItems.Apple));

		Scenes.player.transform.position = new Vector3 (-6f, 1f, 1.2f);
		StandIn.Run (0.1f);
		Aim (new Vector3 (-6f, 2f, 3f));
		BoxCollider door = Scenes.door.GetComponent<BoxCollider> ();
		Pickup (true, 0.5f);
		// The door's collider is a trigger while the button is held and solid again after release.
		Assert.True (door.isTrigger);
		Pickup (false, 0.1f);
		Assert.False (door.isTrigger);
	}

	[Theory]
	[InlineData ("en-GB", 1f, "Plant,Banana")]
	[InlineData ("en-GB", 0f, "FAIL")]
	[InlineData ("ru", 0f, "ПРОВАЛ")]
	public void GatheringAPlantAddsEachEntryWhoseChanceBeatsTheRoll (string language, float chance, string logged)
	{
		Load ("GameScene", 0.5f);
		SmartLocalization.LanguageManager.Instance.ChangeLanguage (language);
		// The middle entry has chance 0 and never adds. With chance 1 the others add 2 Plant and 1
		// Banana. With chance 0 nothing is added and the log shows the localized failure text.
		Scenes.plant.GetComponent<DB_Items> ().chances = new[] { chance, 0f, chance };
		Aim (Scenes.plant.transform.position);
		Pickup (true, 1.1f);
		Assert.Equal (logged, Texts<LoggingSlot> (Interface_Log.instance));
		Assert.Equal ((int)(2 * chance), Count (AllItems.Plant));
		Assert.Equal (0, Count (AllItems.WhiteFlower));
		Assert.Equal ((int)chance, Count (AllItems.Banana));
	}

	[Fact]
	public void IconsShowOverInteractablesInReachAndGoWhenTheyLeave ()
	{
		Load ("GameScene", 0.5f);
		GameObject trigger = PickupTrigger.instance.gameObject;
		DB_Item apple = Scenes.apple.GetComponent<DB_Item> ();
		GameBoat boat = Scenes.boat.GetComponent<GameBoat> ();
		// SendMessage calls the trigger handlers directly, without physics. The apple's icon sits
		// at height 1.25.
		trigger.SendMessage ("OnTriggerEnter", Scenes.apple.GetComponent<Collider> ());
		trigger.SendMessage ("OnTriggerEnter", Scenes.boat.GetComponent<Collider> ());
		GameObject icon = apple.icon;
		Assert.Equal ("PickUpIcon(Clone)", icon.name);
		Assert.Equal (1.25f, icon.transform.position.y);
		Assert.Equal ("BoatIcon(Clone)", boat.icon.name);
		trigger.SendMessage ("OnTriggerExit", Scenes.apple.GetComponent<Collider> ());
		trigger.SendMessage ("OnTriggerExit", Scenes.boat.GetComponent<Collider> ());
		Assert.Null (apple.icon);
		Assert.Null (boat.icon);
		// On exit the icon reference is cleared and the old icon is deactivated.
		Assert.False (icon.activeSelf);
		// A collider on a child of the boat shows and hides the boat's icon.
		GameObject hull = new GameObject ("Hull");
		hull.transform.SetParent (Scenes.boat.transform, false);
		trigger.SendMessage ("OnTriggerEnter", hull.AddComponent<BoxCollider> ());
		Assert.NotNull (boat.icon);
		trigger.SendMessage ("OnTriggerExit", hull.GetComponent<Collider> ());
		Assert.Null (boat.icon);
	}

	[Fact]
	public void InventoryPanelListsStockedItemsOfTheTabAndIsRebuiltOnAdd ()
	{
		Load ("GameScene", 0.5f);
		Add (AllItems.Apple, 2);
		Add (AllItems.Stick, 3);
		Add (AllItems.Banana, 1);
		// Adding and then removing the banana brings its count to zero, so it is not listed.
		InventoryDB.inventoryDB.RemoveItem ((int)AllItems.Banana, 1);
		Open ((int)ItemTypes.Consumable);
		GameObject panel = InterfaceController.Instance.containerInventory;
		Assert.Equal ("2", Texts<InventorySlot> (panel.transform));
		Add (AllItems.Banana, 4);
		// Adding an item rebuilds the open tab on its own, while filter 0 lists all three items.
		Assert.Equal ("4,2", Texts<InventorySlot> (panel.transform));
		InventoryDB.instance.CreatingInventorySlots (0);
		Assert.Equal ("4,2,3", Texts<InventorySlot> (panel.transform));
	}

	[Theory]
	[InlineData (AllItems.Apple, "Eat")]
	[InlineData (AllItems.Campfire, "Place")]
	[InlineData (AllItems.Axe, "Equip")]
	[InlineData (AllItems.Stick, "")]
	public void SelectingASlotFillsOneFastSlotOnceAndOpensTheMenuByType (AllItems item, string buttons)
	{
		Load ("GameScene", 0.5f);
		Add (item, 1);
		Select (item).SetActive ();
		FastUsageSlot[] fast = InterfaceController.Instance.GetComponentsInChildren<FastUsageSlot> (true);
		// Only index 4 takes the item, even though SetActive runs twice. Index 0 is also not
		// empty.
		Assert.Equal (new[] { false, true, true, true, false, true, true, true }, fast.Select (s => s.isEmpty));
		Assert.Equal ((int)item, fast [4].id);
		Assert.Equal (buttons, Buttons ());
		Assert.True (GameItems.ContextMenu.Instance.GetComponent<Canvas> ().enabled);
	}

	[Fact]
	public void FastSlotRefreshesItsCountAndEatingItsLastAppleEmptiesIt ()
	{
		Load ("GameScene", 0.5f);
		Add (AllItems.Apple, 1);
		Select (AllItems.Apple);
		// Index 4 is the fast slot that Select filled. Adding an apple refreshes its count, and
		// SetActive moves the context menu under it.
		FastUsageSlot hud = InterfaceController.Instance.GetComponentsInChildren<FastUsageSlot> (true) [4];
		Add (AllItems.Apple, 1);
		Assert.Equal ("2", hud.countText.text);
		hud.SetActive ();
		Assert.Same (hud.transform, GameItems.ContextMenu.Instance.transform.parent);
		GameItems.ContextMenu.Instance.Eat ();
		hud.SetActive ();
		GameItems.ContextMenu.Instance.Eat ();
		// After the last apple has been eaten the slot is empty with id 0, and a later stick does
		// not fill it.
		Add (AllItems.Stick, 1);
		Assert.True (hud.isEmpty);
		Assert.Equal (0, hud.id);
	}

	[Fact]
	public void EatingAnAppleFromTheMenuFeedsThePlayerAndTakesOne ()
	{
		Load ("GameScene", 0.5f);
		Add (AllItems.Apple, 2);
		Select (AllItems.Apple);
		PlayerStats stats = PlayerStats.instance;
		float food = stats.eat_Level, health = stats.health_Level, water = stats.water_Level;
		// Eating one apple adds 60 food, 5 health and 30 water, plays the eat sound and hides the
		// menu's canvas.
		Tap (GameItems.ContextMenu.Instance, "Eat");
		Assert.Equal (new[] { food + 60, health + 5, water + 30 }, new[] { stats.eat_Level, stats.health_Level, stats.water_Level });
		Assert.Equal (1, Count (AllItems.Apple));
		Assert.Contains (SoundSystem.instance.GetComponents<AudioSource> (), a => a.lastPlayed == SoundSystem.instance.eatSound);
		Assert.False (GameItems.ContextMenu.Instance.GetComponent<Canvas> ().enabled);
	}
}
