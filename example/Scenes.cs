// The scenes the game loads by name, built in code as the editor's scene files would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Control;
using Fishing;
using GameCook;
using GameEvents;
using GameItems;

/// <summary>
/// Builders of the scenes. The game scene stands on a terrain whose top is at y = 1 (x from -200 to 20, z from
/// -200 to 200); east of it lies a lake whose water plane is at y = 0 over a bed at y = -2. The player stands at
/// the origin facing +z, with the tree ahead, the rock to the right and the items, fire and pot around.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// The water plane and the boat both sit at this height.
	/// </summary>
	public const float waterLevel = 0f;

	/// <summary>Where the player stands at the lake's edge; facing +x the water is two units ahead.</summary>
	public static readonly Vector3 shore = new Vector3 (18.5f, 1f, 0f);

	/// <summary>The key objects of the game scene last built.</summary>
	public static GameObject player, cameraRig, fpCamera, terrain, water, tree, rock, apple, plant, stick,
		campfire, pot, door, shelter, boat, creepSpot, sky, firstPerson;

	/// <summary>Registers the assets and the scenes; "LanchScreen" stays unregistered.</summary>
	public static void Register ()
	{
		// Assets are registered before any scene is, so that scene builders can Load the prefabs
		// they need.
		RegisterAssets ();
		StandIn.RegisterScene ("MainMenu", MainMenu);
		StandIn.RegisterScene ("loadingScene", LoadingScene);
		// The tutorial name and the game scene name both map to the same builder.
		StandIn.RegisterScene ("TutorialEvolve", Game);
		StandIn.RegisterScene ("GameScene", Game);
	}

	public static void MainMenu ()
	{
		GameObject canvas = Ui ("Canvas", null);
		// The rate-us panel listens before the manager wakes and raises it.
		GameObject more = Ui ("MoreGames", canvas.transform);
		more.AddComponent<MoreGames> ().Set ("rateUsPanel", Ui ("RateUs", more.transform, false));
		new GameObject ("MySingleton").AddComponent<MySingleton> ().levelToload = "";
		new GameObject ("LevelLoader").AddComponent<LevelLoader> ();
		canvas.AddComponent<Canvas> ();
		var texts = new List<Text> ();
		// Each label's text equals its name, and all six go to Localization as allTexts.
		foreach (string s in new[] { "Play", "New Game", "Continue", "Settings", "Language", "Exit" })
			texts.Add (Txt (s, canvas.transform, s));
		Dropdown languages = Ui ("Languages", canvas.transform).AddComponent<Dropdown> ();
		// The dropdown offers "en-GB" and "ru", while Localization is given fonts under the
		// members "ru" and "en".
		languages.options.Add (new Dropdown.OptionData ("en-GB"));
		languages.options.Add (new Dropdown.OptionData ("ru"));
		Localization localization = canvas.AddComponent<Localization> ().Set ("ru", new Font { name = "ru" }).Set ("en", new Font { name = "en" });
		localization.allTexts = texts.ToArray ();
		localization.panel = Ui ("BundlePanel", canvas.transform, false);
		// There are four load slots with saveID 0 to 3, each with its own "Date" text.
		for (int i = 0; i < 4; i++) {
			GameObject slot = Ui ("LoadSlot" + i, canvas.transform);
			slot.AddComponent<LoadSlot> ().Set ("saveID", i).Set ("dataText", Txt ("Date", slot.transform));
		}
		// The player's figure shown on the menu, turned to face the view.
		GameObject spawn = Obj ("PlayerSpawn", null, 0f, 0f, 5f);
		// Turning 180 degrees about y makes the spawn at z = 5 face -z, back toward the origin.
		spawn.transform.rotation = Quaternion.Euler (0f, 180f, 0f);
		spawn.AddComponent<PlayerSpawn> ().Set ("menPrefab", Load ("Player"));
	}

	public static void LoadingScene ()
	{
		GameObject canvas = Ui ("Canvas", null);
		canvas.AddComponent<Canvas> ();
		// The loading scene is only a canvas whose StartLevelLoading fills the "LoadBar" image.
		canvas.AddComponent<StartLevelLoading> ().loadBarFillImage = Img ("LoadBar", canvas.transform);
	}

	/// <summary>
	/// The game scene, also the tutorial. The sky and the sun come before the interface, which reads them when it
	/// is switched on, and the sky before the camera rig, whose follower is the one crouching lowers.
	/// </summary>
	public static void Game ()
	{
		// The event manager is made first; SunController's Update raises the time through
		// EventManager.Instance.
		new GameObject ("EventManager").AddComponent<EventManager> ();
		new GameObject ("SmartPool").AddComponent<SmartPool> ();
		GameObject manager = Obj ("GameManager");
		// The inventory database gets the three slot prefabs registered by RegisterAssets.
		InventoryDB db = manager.AddComponent<InventoryDB> ();
		db.prefabSlotInventory = Load ("UI/InventorySlot");
		db.prefabSlotCraft = Load ("UI/CraftSlot");
		db.prefabSlotCook = Load ("UI/CookingSlot");
		manager.AddComponent<SaveController> ();
		manager.AddComponent<CloudServicesManager> ();
		// Scripts with nothing to run yet.
		foreach (Type t in new[] { typeof (Inv), typeof (Invo), typeof (NewGameItem), typeof (Network_Test), typeof (PLACE), typeof (ClearChilds) })
			manager.AddComponent (t);
		GameObject settings = Obj ("Settings");
		settings.AddComponent<SettingsController> ();
		// This UserControl is kept so that the run and crouch toggles further down can forward to
		// it.
		UserControl userControl = settings.AddComponent<UserControl> ();

		// The sky and the clock.
		sky = Obj ("Sky");
		// The clock is handed to the sun's _timeController, so SunController.timeController
		// returns it and never needs to look the clock up on the sky.
		TOD_Time clock = sky.AddComponent<TOD_Time> ();
		sky.AddComponent<TOD_Sky> ();
		sky.AddComponent<SimpleFollow> ();
		SunController sun = Obj ("Sun").AddComponent<SunController> ().Set ("_timeController", clock);
		Obj ("Rain").AddComponent<RainScript> ();

		// The interface: the player's panel, the HUD and a menu panel, with the managers on the root. Every
		// panel and tab is active at load so that its scripts wake; the player's start then shows the HUD alone.
		GameObject ui = Ui ("Interface", null);
		ui.AddComponent<Canvas> ();
		InterfaceController ic = ui.AddComponent<InterfaceController> ();
		GameObject panel = Ui ("PlayerPanel", ui.transform);
		GameObject hud = Ui ("GameCanvas", ui.transform);
		ic.Set ("gameCanvas", hud);
		// The panels are ordered player panel, HUD, then menu; the menu panel starts inactive.
		ic.Panels = new[] { panel, hud, Ui ("MenuPanel", ui.transform, false) };
		ic.tabName = Txt ("TabName", panel.transform);
		GameObject inventory = Ui ("Inventory", panel.transform);
		ic.containerInventory = Ui ("Container", inventory.transform);
		GameObject craft = Ui ("Craft", panel.transform);
		ic.containerCraft = Ui ("Container", craft.transform);
		// Set returns the CraftManager itself, so the trailing prefab assignment lands on it; the
		// cooking system below uses the same chain.
		craft.AddComponent<CraftManager> ().Set ("itemName", Txt ("ItemName", craft.transform))
			.Set ("itemImage", Img ("ItemImage", craft.transform)).Set ("craftRoot", Ui ("Ingredients", craft.transform).transform)
			.prefab = Load ("UI/IngredientSlot");
		GameObject equip = Ui ("Equip", panel.transform);
		var equipSlots = new List<EquipSlot> ();
		// There is one equip slot per EquipReference except None, each named after its value; the
		// weapon slot is then found by its equip value.
		foreach (EquipReference e in Enum.GetValues (typeof (EquipReference))) {
			if (e == EquipReference.None) continue;
			EquipSlot s = Slot<EquipSlot> (e.ToString (), equip.transform);
			s.equip = e;
			equipSlots.Add (s);
		}
		Interface_Equip equipView = equip.AddComponent<Interface_Equip> ();
		equipView.slots = equipSlots.ToArray ();
		equipView.weapon = equipSlots.Find (s => s.equip == EquipReference.Weapon);
		GameObject cooking = Ui ("Cooking", panel.transform);
		ic.containerCooking = Ui ("Container", cooking.transform);
		cooking.AddComponent<CookingSystem> ().Set ("DB", db).Set ("itemName", Txt ("ItemName", cooking.transform))
			.Set ("itemImage", Img ("ItemImage", cooking.transform)).Set ("temperatureText", Txt ("Temperature", cooking.transform))
			.Set ("temperatureFill", Img ("TemperatureFill", cooking.transform)).Set ("craftRoot", Ui ("Ingredients", cooking.transform).transform)
			.prefab = Load ("UI/IngredientSlot");
		// The tabs are ordered inventory, craft, equip, shop, cooking; the shop tab is an empty
		// panel.
		ic.PlayerTabs = new[] { inventory, craft, equip, Ui ("Shop", panel.transform), cooking };

		var allFastSlots = new List<BaseSlot> ();
		var fastSlots = new BaseSlot[4];
		GameObject fastRow = Ui ("FastSlots", panel.transform), hudRow = Ui ("FastSlots", hud.transform);
		// Two rows of four fast slots share the names Slot0 to Slot3: the panel row is passed as
		// AllFastSlots and the HUD row as fastUsageSlots.
		for (int i = 0; i < 4; i++) {
			allFastSlots.Add (Slot<FastUsageSlot> ("Slot" + i, fastRow.transform));
			fastSlots [i] = Slot<FastUsageSlot> ("Slot" + i, hudRow.transform);
		}
		ui.AddComponent<FSManager> ().Set ("AllFastSlots", allFastSlots).Set ("fastUsageSlots", fastSlots);

		// These four bars are the ones whose fillAmount Program prints after the run.
		ic.hpImage = Img ("Health", hud.transform);
		ic.eatImage = Img ("Food", hud.transform);
		ic.temperatureImage = Img ("Warmth", hud.transform);
		ic.waterImage = Img ("Water", hud.transform);
		ic.damageIndicator = Img ("DamageIndicator", hud.transform);
		ic.sleepIndicator = Img ("SleepIndicator", hud.transform);
		ic.sleepIndicator.enabled = false;
		ic.goldCountText = Txt ("Gold", hud.transform, "0");
		ic.goldCountText.gameObject.AddComponent<NicerOutline> ();
		ic.daysCountText = Txt ("Days", hud.transform, "1");
		// The cast holds because Ui gave the pointer a RectTransform.
		ic.timePointer = (RectTransform)Ui ("TimePointer", hud.transform).transform;
		// The heal and cook buttons start hidden, and the upgrade button starts shown.
		ic.healButton = Btn ("Heal", hud.transform, false);
		ic.arrowText = Txt ("Arrows", hud.transform, "0");
		ic.torchSlotImage = Img ("TorchSlot", hud.transform);
		ic.sleepIcon = Ui ("SleepIcon", hud.transform);
		ic.cookingButton = Btn ("Cook", hud.transform, false);
		ic.upgradeButton = Btn ("Upgrade", hud.transform);
		// The upgrade button starts pulsing two seconds in.
		ImagePulse pulse = ic.upgradeButton.AddComponent<ImagePulse> ();
		// The pulse starts disabled; the "beh" given to DelayActivate is this pulse component.
		pulse.enabled = false;
		ic.upgradeButton.AddComponent<DelayActivate> ().Set ("delay", 2f).Set ("beh", pulse);
		ic.controls = Ui ("Controls", hud.transform);
		GameObject attack = Btn ("Attack", ic.controls.transform);
		Interface_AttackButton attackButton = attack.AddComponent<Interface_AttackButton> ();
		attackButton.fill = Img ("Fill", attack.transform);
		attackButton.icon = Img ("Icon", attack.transform);
		GameObject pickup = Btn ("Pickup", ic.controls.transform);
		pickup.AddComponent<Interface_PickUp> ().Set ("pickupIndicator", Img ("Indicator", pickup.transform));
		ic.runToggle = Tgl ("Run", ic.controls.transform);
		// The toggles pass their values to UserControl, which raises its static run and crouch
		// events.
		ic.runToggle.onValueChanged.AddListener (userControl.SetRun);
		ic.crouchToggle = Tgl ("Crouch", ic.controls.transform);
		ic.crouchToggle.onValueChanged.AddListener (userControl.SetCrouch);
		ic.placing = Ui ("Placing", hud.transform, false);
		// The placing system lives on the interface root, while its Accept and Cancel buttons sit
		// in the "Placing" panel, which starts inactive.
		PlacingItemSystem placing = ui.AddComponent<PlacingItemSystem> ();
		Btn ("Accept", ic.placing.transform).OnClick (placing.AcceptPlaceItem);
		Btn ("Cancel", ic.placing.transform).OnClick (placing.CancelPlaceItem);
		placing.itemIcon = Img ("ItemIcon", ic.placing.transform);
		placing.itemText = Txt ("ItemText", ic.placing.transform);
		placing.badShader = Shader.Find ("Placing/Bad");
		GameObject target = Ui ("TargetInfo", hud.transform);
		Interface_TargetInfo targetInfo = target.AddComponent<Interface_TargetInfo> ();
		targetInfo.fill = Img ("Fill", target.transform);
		targetInfo.targetName = Txt ("Name", target.transform);
		GameObject fishing = Ui ("Fishing", hud.transform);
		GameObject fishingPanel = Ui ("Panel", fishing.transform, false);
		GameObject tap = Ui ("TapButton", fishingPanel.transform);
		tap.AddComponent<FishingTapButton> ().Set ("rotateImage", Img ("Rotate", tap.transform).transform)
			.Set ("tip", Ui ("Tip", tap.transform)).Set ("randVector2", new Vector4 (-200f, 200f, -100f, 100f));
		// The fishing panel starts inactive, with its "Level" slider set to 0.5.
		Slider level = Ui ("Level", fishingPanel.transform).AddComponent<Slider> ();
		level.value = 0.5f;
		fishing.AddComponent<FishingSystem> ().Set ("level", level).Set ("value", Ui ("Value", fishingPanel.transform).AddComponent<Slider> ())
			.Set ("panel", fishingPanel).Set ("proressImage", Img ("Progress", fishingPanel.transform))
			.Set ("progressText", Txt ("ProgressText", fishingPanel.transform));
		// The underwater overlay and the oxygen bar start hidden and are handed to GameWater when
		// the water is built.
		GameObject underwater = Ui ("Underwater", hud.transform, false);
		GameObject oxygen = Ui ("Oxygen", hud.transform, false);
		Image oxygenFill = Img ("Fill", oxygen.transform);

		// The game-over panel and the error dialog start inactive.
		ic.gameOverPanel = Ui ("GameOver", ui.transform, false);
		GameObject dialog = Ui ("ErrorDialog", ui.transform, false);
		ui.AddComponent<ErrorDialog> ().Set ("errorText", Txt ("Text", dialog.transform)).Set ("panel", dialog)
			.Set ("ActionButton", Btn ("Action", dialog.transform)).Set ("CloseButton", Btn ("Close", dialog.transform));
		GameObject tip = Ui ("Tip", ui.transform);
		ui.AddComponent<TipsController> ().Set ("tipText", Txt ("Text", tip.transform)).Set ("background", tip.AddComponent<Image> ());
		Ui ("Log", ui.transform).AddComponent<Interface_Log> ().prefab = Load ("UI/LoggingSlot");
		GameObject gestures = Ui ("Gestures", ui.transform);
		var gestureClips = new AnimationClip[4];
		// Each of the four clips is named after the GestureType value with index 0 to 3.
		for (int i = 0; i < 4; i++)
			gestureClips [i] = new AnimationClip { name = ((GestureManager.GestureType)i).ToString (), length = 1f };
		gestures.AddComponent<GestureManager> ().Set ("horizontalSlide", Ui ("Horizontal", gestures.transform, false))
			.Set ("verticalSlide", Ui ("Vertical", gestures.transform, false)).Set ("tap", Ui ("Tap", gestures.transform, false))
			.Set ("highLight", Ui ("HighLight", gestures.transform)).Set ("_anim", gestures.AddComponent<Animation> ())
			.Set ("_BlickAnim", Ui ("Blink", gestures.transform).AddComponent<Animation> ()).Set ("anims", gestureClips);
		// Find reaches the "Blink" child that the Set chain above has just created under the
		// gestures object.
		gestures.transform.Find ("Blink").GetComponent<Animation> ().clip = new AnimationClip { name = "Blink", length = 1f };
		GameObject content = Ui ("Content", ui.transform);
		content.AddComponent<ContentManager> ();
		GameObject contentSlot = Ui ("Slot", content.transform);
		Image contentIndicator = Img ("Indicator", contentSlot.transform);
		// The content slot's indicator image starts disabled.
		contentIndicator.enabled = false;
		contentSlot.AddComponent<ContentSlot> ().Set ("title", Txt ("Title", contentSlot.transform)).Set ("indicator", contentIndicator);
		ui.AddComponent<CreativeModeController> ().Set ("creative", new[] { Ui ("CreativeTools", ui.transform) })
			.Set ("notCreative", new[] { Ui ("SurvivalTools", ui.transform) });
		GameObject admin = Ui ("AdminCanvas", ui.transform);
		// This reference is kept so that its world references can be set at the end, once the sky,
		// water and terrain exist.
		FPSTEST debug = ui.AddComponent<FPSTEST> ().Set ("Admincanvas", admin).Set ("canvases", new[] { panel, hud });

		// The context menu has its own root canvas, which starts disabled; Eat, Place and Equip
		// are bound to its methods, and Throw has no handler.
		GameObject contextMenu = Ui ("ContextMenu", null);
		contextMenu.AddComponent<Canvas> ().enabled = false;
		GameItems.ContextMenu menu = contextMenu.AddComponent<GameItems.ContextMenu> ();
		menu.Set ("eatButton", Btn ("Eat", contextMenu.transform).OnClick (menu.Eat))
			.Set ("placeButton", Btn ("Place", contextMenu.transform).OnClick (menu.Place))
			.Set ("equipButton", Btn ("Equip", contextMenu.transform).OnClick (menu.Equip))
			.Set ("throwButton", Btn ("Throw", contextMenu.transform));

		// The world.
		GameObject location = Obj ("Location");
		foreach (Type t in new[] { typeof (LocationRenderers), typeof (Kursach.LocationRender), typeof (Kursach.EnviromentGeneration), typeof (Cursach.CaveSystem), typeof (GrassGenerator) })
			location.AddComponent (t);
		// The 220 x 2 x 400 box centred at x = -90, y = 0 spans x -200 to 20 and z -200 to 200,
		// with its top at y = 1.
		terrain = Obj ("Terrain", location.transform, -90f, 0f, 0f);
		terrain.tag = "Terrain";
		Box (terrain, Vector3.zero, new Vector3 (220f, 2f, 400f));
		Renderer ground = terrain.AddComponent<MeshRenderer> ();
		// Centred at x = 120, y = -3 and 2 high, the bed spans x 20 to 220 with its top at y = -2.
		GameObject lakeBed = Obj ("LakeBed", location.transform, 120f, -3f, 0f);
		lakeBed.tag = "Terrain";
		Box (lakeBed, Vector3.zero, new Vector3 (200f, 2f, 400f));

		// The tree stands 3 ahead of the player on +z, with 100 hit points, and uses the
		// FallingTree prefab as its objectPrefab.
		tree = Obj ("Tree", location.transform, 0f, 1f, 3f);
		Tree treeScript = MakeTree (tree);
		treeScript.maxHp = 100;
		treeScript.objectPrefab = Load ("Trees/FallingTree");
		rock = Obj ("Rock", location.transform, 3f, 1f, 0f);
		// The box is raised one unit and is 2 high, so on the rock at y = 1 it spans y 1 to 3.
		Box (rock, Vector3.up, new Vector3 (1.5f, 2f, 1.5f));
		Rock rockScript = rock.AddComponent<Rock> ();
		rockScript.objectType = DamageType.Rock;
		rockScript.dropPeriod = 10;
		rockScript.periodTrefabs = new[] { Load ("Items/Stone") };

		apple = Spawn ("Items/Apple", location.transform, -1.5f, 1f, 1f);
		// The apple copy is given a maxCount of 3.
		apple.GetComponent<DB_Item> ().Set ("maxCount", 3);
		stick = Spawn ("Items/Stick", location.transform, 1.5f, 1f, -1f);
		plant = Obj ("Plant", location.transform, 1.5f, 1f, 1.5f);
		Box (plant, Vector3.up * 0.25f, Vector3.one * 0.5f);
		DB_Items plants = plant.AddComponent<DB_Items> ();
		plants.isPickupAble = true;
		plants.DontDestroyOnPickup = true;
		// The three arrays line up by index: Plant comes in 2 at chance 0.9, WhiteFlower in 1 at
		// 0.5, and Banana in 1 at 0.2.
		plants.items = new[] { AllItems.Plant, AllItems.WhiteFlower, AllItems.Banana };
		plants.counts = new[] { 2, 1, 1 };
		plants.chances = new[] { 0.9f, 0.5f, 0.2f };

		campfire = Spawn ("Items/Campfire", location.transform, -4f, 1f, -2f);
		// Spawned from construction prefabs, the fire and the pot start as triggers; they are made
		// solid here, and the fire's flame is lit.
		campfire.GetComponent<BoxCollider> ().isTrigger = false;
		campfire.GetComponent<GameFire> ().flame.SetActive (true);
		pot = Spawn ("Items/CookingPot", location.transform, -4f, 1f, -4.5f);
		pot.GetComponent<BoxCollider> ().isTrigger = false;

		door = Obj ("Door", location.transform, -6f, 1f, 3f);
		// The door's box is a 1 x 2 x 0.2 trigger raised one unit.
		Box (door, Vector3.up, new Vector3 (1f, 2f, 0.2f), true);
		door.AddComponent<GameDoor> ().Set ("closeOpenClips", new[] { Clip ("DoorOpen"), Clip ("DoorClose") })
			.Set ("source", door.AddComponent<AudioSource> ()).Set ("_anim", door.AddComponent<Animator> ());
		shelter = Obj ("Shelter", location.transform, -8f, 1f, 8f);
		// The shelter's 4 x 3 x 4 trigger is raised 1.5, so it spans y 1 to 4 around its object.
		Box (shelter, Vector3.up * 1.5f, new Vector3 (4f, 3f, 4f), true);
		shelter.AddComponent<PlayerInsideTrigger> ();
		creepSpot = Obj ("CreepSpot", location.transform, -25f, 1f, 0f);
		// The spot spawns from the wolf prefab built in RegisterAssets.
		creepSpot.AddComponent<CreepSpawnSpot> ().creepsPrefabs = new[] { Load ("Creeps/Wolf") };

		boat = Obj ("Boat", location.transform, 24f, waterLevel, 0f);
		Box (boat, Vector3.up * 0.5f, new Vector3 (1.5f, 1f, 3f));
		CharacterController boatController = boat.AddComponent<CharacterController> ();
		// The boat's CharacterController starts disabled; its seat is placed at world (24, 0.5,
		// 0), half a unit above the boat's origin.
		boatController.enabled = false;
		boat.AddComponent<GameBoat> ().Set ("cc", boatController).Set ("seatPosition", Obj ("Seat", boat.transform, 24f, 0.5f, 0f).transform);

		// At x = 120, the 200-wide plane spans x 20 to 220, matching the lake bed below it.
		water = Obj ("Water", null, 120f, waterLevel, 0f);
		Box (water, Vector3.zero, new Vector3 (200f, 0.1f, 400f), true);
		water.AddComponent<MeshRenderer> ().sharedMaterial = new Material { name = "Water" };
		DB_Item waterItem = water.AddComponent<DB_Item> ();
		// The water is a DB_Item of BadWater that stays in place when it is picked up.
		waterItem.id = (int)AllItems.BadWater;
		waterItem.DontDestroyOnPickup = true;
		GameWater gameWater = water.AddComponent<GameWater> ();
		gameWater.reflect = water.AddComponent<AQUAS_Reflection> ();
		gameWater.underwater = underwater;
		gameWater.oxygenPanel = oxygen;
		gameWater.oxygenFill = oxygenFill;

		// The player, on the "Ignore Raycast" layer so that its own casts pass through it.
		player = Obj ("Player", null, 0f, 1f, 0f);
		player.tag = PlayerStats.playerTag;
		CapsuleCollider capsule = player.AddComponent<CapsuleCollider> ();
		// A centre of 0.9 with a height of 1.8 makes the capsule span from the feet to 1.8 above
		// them.
		capsule.center = Vector3.up * 0.9f;
		capsule.height = 1.8f;
		capsule.radius = 0.3f;
		player.AddComponent<Rigidbody> ();
		// The animator's placeholder locomotion walks 4 units a second at full "Forward", from the "Grounded" state.
		Animator animator = player.AddComponent<Animator> ();
		animator.rootMotionSpeed = 4f;
		animator.Play ("Grounded");
		AudioSource voice = player.AddComponent<AudioSource> ();
		ThirdPersonCharacter character = player.AddComponent<ThirdPersonCharacter> ();
		character._audioSource = voice;
		character.leftRightSound = new[] { Clip ("StepLeft"), Clip ("StepRight") };
		ThirdPersonUserControl control = player.AddComponent<ThirdPersonUserControl> ();
		// PlayerStats is added inline, and its HealUp is bound to the HUD's heal button.
		ic.healButton.OnClick (player.AddComponent<PlayerStats> ().HealUp);
		PlayerAttack playerAttack = player.AddComponent<PlayerAttack> ();
		playerAttack._audioSource = voice;
		playerAttack.HitTree = new[] { Clip ("HitTree") };
		playerAttack.HitRock = new[] { Clip ("HitRock") };
		playerAttack.BowShoot = new[] { Clip ("BowShoot") };
		playerAttack.helper = player.AddComponent<AnimationHelper> ();
		playerAttack.fishingHelper = player.AddComponent<AnimationHelper> ();
		// Both animation helpers start disabled.
		playerAttack.helper.enabled = playerAttack.fishingHelper.enabled = false;
		EquipSystem equipSystem = player.AddComponent<EquipSystem> ().Set ("nearestDrop", new List<DB_Item> ());
		// The hands are given world coordinates; with the player at y = 1, y = 1.8 is 0.8 above
		// the feet.
		equipSystem.rightHand = Obj ("RightHand", player.transform, 0.4f, 1.8f, 0.3f).transform;
		equipSystem.leftHand = Obj ("LeftHand", player.transform, -0.4f, 1.8f, 0.3f).transform;
		GameObject pickupTrigger = Obj ("PickupTrigger", player.transform);
		// The pickup sphere's radius is PickupTrigger.interactRange.
		Sphere (pickupTrigger, PickupTrigger.interactRange);
		pickupTrigger.AddComponent<PickupTrigger> ();
		GameObject creepTrigger = Obj ("CreepTrigger", player.transform);
		Sphere (creepTrigger, 1f);
		creepTrigger.AddComponent<TriggerScript> ();
		// All three objects go on layer 2.
		player.layer = pickupTrigger.layer = creepTrigger.layer = 2;

		// The camera rig follows the player's head; the sky follows the rig.
		cameraRig = Obj ("CameraRig", null, 0f, 2.6f, 0f);
		SimpleFollow follow = cameraRig.AddComponent<SimpleFollow> ();
		follow.m_transform = player.transform;
		follow.deltaPosition = Vector3.up * 1.6f;
		fpCamera = Obj ("FPCamera", cameraRig.transform);
		// The first-person camera carries the "MainCamera" tag.
		fpCamera.tag = "MainCamera";
		fpCamera.AddComponent<GameCamera> ();
		CameraSetup cameraSetup = cameraRig.AddComponent<CameraSetup> ();
		cameraSetup.FPCamera = fpCamera.AddComponent<Camera> ();
		cameraSetup.cc = fpCamera.AddComponent<ColorCorrectionCurves> ();
		// The water gets the first-person camera's blur effect as its only blur.
		gameWater.Set ("blur", new[] { fpCamera.AddComponent<BlurOptimized> () });
		GameObject tpCamera = Obj ("TPCamera", cameraRig.transform);
		// The third-person camera sits 3 behind and 0.5 above the rig.
		tpCamera.transform.localPosition = new Vector3 (0f, 0.5f, -3f);
		cameraSetup.TPCamera = tpCamera.AddComponent<Camera> ();
		GameObject arrowBox = Obj ("ArrowBox", fpCamera.transform);
		arrowBox.transform.localPosition = new Vector3 (0f, -0.1f, 0.5f);
		playerAttack.cameraTransform = fpCamera.transform;
		playerAttack.Set ("arrowBox", arrowBox.transform);
		control.Set ("m_CameraAxis", cameraRig.transform).Set ("FPCamera", fpCamera.transform);

		// A first-person controller, switched off; turning it on takes the main camera.
		firstPerson = Obj ("FirstPersonController", null, -5f, 2f, -5f);
		// The object is deactivated before its controller is added, so that controller's Awake
		// does not run while the scene is built.
		firstPerson.SetActive (false);
		firstPerson.AddComponent<ModifyFirstPersonController> ().Set ("walkSpeed", 5f).Set ("runSpeed", 10f).Set ("jumpSpeed", 5f)
			.Set ("stickToGroundForce", 10f).Set ("_gravityMultiplier", 2f).Set ("_stepInterval", 5f)
			.Set ("_footstepSounds", new[] { Clip ("StepLeft"), Clip ("StepRight") }).Set ("_jumpSound", Clip ("Jump"))
			.Set ("_landSound", Clip ("Land"));

		GameObject sound = Obj ("SoundSystem");
		// Set returns the SoundSystem, whose player transform and clips are then filled in by
		// name.
		SoundSystem soundSystem = sound.AddComponent<SoundSystem> ().Set ("audioSource", sound.AddComponent<AudioSource> ());
		soundSystem.player = player.transform;
		soundSystem.eatSound = Clip ("Eat");
		soundSystem.goldSound = Clip ("Gold");
		soundSystem.gameOverSound = Clip ("GameOver");
		soundSystem.placeSound = Clip ("Place");
		soundSystem.buttonClickSound = Clip ("Click");
		soundSystem.underwater = Clip ("Underwater");
		soundSystem.beach = Clip ("Beach");
		soundSystem.jungleDay = Clip ("JungleDay");
		soundSystem.jungleNight = Clip ("JungleNight");

		// These references are set last, since the sky, sun, water, ground renderer and location
		// must all exist first.
		debug.Set ("skyDome", sky).Set ("sunControlelr", sun).Set ("water", water)
			.Set ("terrains", new[] { ground }).Set ("location", location);
	}

	/// <summary>A copy of a prefab placed in the scene, named as the prefab.</summary>
	static GameObject Spawn (string path, Transform parent, float x, float y, float z)
	{
		// The copy is placed at the given world position with no rotation, renamed to the prefab's
		// name in place of Unity's "(Clone)" suffix, and parented with its world position kept.
		GameObject go = UnityEngine.Object.Instantiate (Load (path), new Vector3 (x, y, z), Quaternion.identity);
		go.name = Load (path).name;
		go.transform.SetParent (parent);
		return go;
	}
}

/// <summary>
/// Stands for the player's animation helpers (the bow aim and the fishing pose), which the game only switches
/// on and off.
/// </summary>
public class AnimationHelper : MonoBehaviour
{
}
