// The assets the game loads or its scenes reference, as blank placeholders, and the helpers that build objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameCook;
using GameItems;

public static partial class Scenes
{
	/// <summary>
	/// Names of the one-second sound placeholders filed under "Sounds/"; every name that Clip is
	/// called with in the scenes appears here, so a new Clip call needs its name added too.
	/// </summary>
	static readonly string[] clips = {
		"StepLeft", "StepRight", "HitTree", "HitRock", "BowShoot", "Eat", "Gold", "GameOver", "Place", "Click",
		"Underwater", "Beach", "JungleDay", "JungleNight", "DoorOpen", "DoorClose", "Bite", "Jump", "Land"
	};

	/// <summary>
	/// Items whose prefabs are built as placeable constructions; ItemPrefab checks membership with
	/// Array.IndexOf, and an item listed here gets a PlaceItem and no DB_Item, so it cannot be
	/// picked up as loot.
	/// </summary>
	static readonly AllItems[] constructions = {
		AllItems.SmallSteps, AllItems.Carpet, AllItems.Tent, AllItems.Campfire, AllItems.CookingPot, AllItems.Bed,
		AllItems.Foundation, AllItems.Floor, AllItems.WindowsWall, AllItems.Wall, AllItems.DoorWall, AllItems.Roof,
		AllItems.Door, AllItems.Stairs, AllItems.StairFloor, AllItems.Poles
	};

	/// <summary>
	/// Sounds ("Sounds/name"), the item icons ("ItemsSheet") and their atlas copies ("12312312312"), the item
	/// prefabs ("Items/name"), the pickup icons, the slot prefabs ("UI/..."), the creep ("Creeps/Wolf"), the falling
	/// tree ("Trees/FallingTree") and the player's figure ("Player").
	/// </summary>
	public static void RegisterAssets ()
	{
		// Each clip is registered under "Sounds/" plus its name, the same path Clip builds when it
		// loads one.
		foreach (string clip in clips)
			Resources.Register ("Sounds/" + clip, new AudioClip { name = clip, length = 1f });
		// Every AllItems value gets a sprite named after it in both sheets, including values that
		// fall outside the prefab range below.
		foreach (AllItems item in Enum.GetValues (typeof (AllItems))) {
			Resources.Register ("ItemsSheet", new Sprite { name = item.ToString () });
			Resources.Register ("12312312312", new Sprite { name = item.ToString () });
		}
		// Prefabs are built only for the numeric range from Plant up to, but not including, Last;
		// values before Plant and Last itself get icons but no prefab.
		for (AllItems item = AllItems.Plant; item < AllItems.Last; item++)
			ItemPrefab (item);
		// The two icons are bare objects filed under the paths IconPath holds.
		Prefab (IconPath.PickUpIcon);
		Prefab (IconPath.BoatIcon);
		// The ingredient slot is a plain BaseSlot, and the others use their own slot types; the
		// scenes load all of them back by these same "UI/..." paths.
		Slot<InventorySlot> (Prefab ("UI/InventorySlot"));
		Slot<CraftSlot> (Prefab ("UI/CraftSlot"));
		Slot<CookingSlot> (Prefab ("UI/CookingSlot"));
		Slot<BaseSlot> (Prefab ("UI/IngredientSlot"));
		Slot<LoggingSlot> (Prefab ("UI/LoggingSlot"));

		// The wolf's animations sit on a child "Model", and its attack animation is read back from
		// there by name.
		GameObject creep = Prefab ("Creeps/Wolf");
		creep.tag = "Creeps";
		Animation anim = Obj ("Model", creep.transform).AddComponent<Animation> ();
		foreach (string s in new[] { "idle", "walk", "run", "attack", "death" })
			anim.AddClip (new AnimationClip { name = s, length = 1f }, s);
		// The trigger sphere is kept apart from the solid capsule; the capsule is the one handed
		// over as rigidCollider, with its centre raised one unit.
		creep.AddComponent<NavMeshAgent> ().speed = 4f;
		creep.AddComponent<SphereCollider> ().isTrigger = true;
		CapsuleCollider body = creep.AddComponent<CapsuleCollider> ();
		body.center = Vector3.up;
		// Set writes fields by name, private ones included, and throws MissingMemberException when
		// a name is wrong, so renaming a field in CreepController means changing the string here
		// too.
		CreepController wolf = creep.AddComponent<CreepController> ()
			.Set ("reactionDistance", 8f).Set ("attackDistance", 2f).Set ("damageScores", 10).Set ("isCanAttack", true)
			.Set ("attackAnimations", new[] { anim.GetClip ("attack") }).Set ("attackSounds", new[] { Clip ("Bite") })
			.Set ("rigidCollider", body);
		wolf.objectType = DamageType.Creep;
		// Meat and Leather are loaded only after the item loop above has registered them, so the
		// item loop has to stay ahead of the wolf and the tree.
		wolf.dropPrafabs = new[] { Load ("Items/Meat"), Load ("Items/Leather") };

		// The falling tree loads Items/Stick and Items/Log, so it also depends on the item loop
		// having run first.
		MakeTree (Prefab ("Trees/FallingTree"));
		Prefab ("Player");
	}

	static void ItemPrefab (AllItems item)
	{
		// Every item gets a 0.5 box raised 0.25, which spans y 0 to 0.5 above the object's origin;
		// a construction then resizes this same box further down.
		GameObject go = Prefab ("Items/" + item);
		BoxCollider box = Box (go, new Vector3 (0f, 0.25f, 0f), Vector3.one * 0.5f);
		// A negative index means the item is not a construction, so it becomes a pickable DB_Item
		// whose id is its enum value.
		if (Array.IndexOf (constructions, item) < 0) {
			DB_Item db = go.AddComponent<DB_Item> ();
			db.id = (int)item;
			db.isPickupAble = true;
			// The torch's flame child starts inactive and is held by SimpleGameFire.
			if (item == AllItems.Torch)
				go.AddComponent<SimpleGameFire> ().flame = Obj ("Flame", go.transform, false);
			if (item == AllItems.Arrows)
				go.AddComponent<ArrowScript> ();
			return;
		}
		// A construction is a trigger while it is being placed; PlaceItem.Place makes it solid.
		box.center = Vector3.up;
		box.size = new Vector3 (2f, 2f, 2f);
		box.isTrigger = true;
		PlaceItem place = go.AddComponent<PlaceItem> ();
		place.id = (int)item;
		// Every PlaceItem field starts empty rather than null; the case for walls below adds to
		// combineName and relies on that.
		place.addMeshColider = new GameObject[0];
		place.activate = new GameObject[0];
		place.combineName = new List<AllItems> ();
		place.crossTags = new string[0];
		switch (item) {
		// The campfire's flame and indicator children start inactive, and the flame is also listed
		// in place.activate; the game scene switches it on directly for the fire it places.
		case AllItems.Campfire:
			go.tag = PlayerStats.firePlaceTag;
			Sphere (go, 2.5f);
			GameFire fire = go.AddComponent<GameFire> ();
			fire.flame = Obj ("Flame", go.transform, false);
			fire.indicator = Obj ("Indicator", go.transform, false);
			place.activate = new[] { fire.flame };
			break;
		case AllItems.CookingPot:
			Sphere (go, 2f);
			go.AddComponent<CookingPot> ();
			break;
		case AllItems.Foundation:
			// The foundation checks the height difference beneath it, casting from 0.1 above with
			// at most 1 of difference allowed; its child "Mesh" holds a 2 x 0.5 x 2 trigger box
			// spanning y 0 to 0.5, listed in addMeshColider.
			place.isCheckDif = true;
			place.rayOffSet = Vector3.up * 0.1f;
			place.maxHeightDif = 1f;
			go.AddComponent<MeshRenderer> ().sharedMaterial = new Material { name = "Wood" };
			GameObject mesh = Obj ("Mesh", go.transform);
			Box (mesh, Vector3.up * 0.25f, new Vector3 (2f, 0.5f, 2f), true);
			place.addMeshColider = new[] { mesh };
			break;
		case AllItems.Wall:
		case AllItems.WindowsWall:
		case AllItems.DoorWall:
			// The three wall types require combining with a Foundation.
			place.requierCombine = true;
			place.combineName.Add (AllItems.Foundation);
			break;
		}
	}

	/// <summary>
	/// A tree: a Tree with its trunk, a capsule 5 high, on a child; it drops sticks while hit and logs when it
	/// has fallen.
	/// </summary>
	static Tree MakeTree (GameObject go)
	{
		CapsuleCollider trunk = Obj ("Trunk", go.transform).AddComponent<CapsuleCollider> ();
		// A centre of 2.5 with a height of 5 makes the trunk span y 0 to 5 on its child.
		trunk.center = Vector3.up * 2.5f;
		trunk.height = 5f;
		trunk.radius = 0.4f;
		Tree tree = go.AddComponent<Tree> ();
		tree.objectType = DamageType.Tree;
		tree.dropPeriod = 10;
		tree.periodTrefabs = new[] { Load ("Items/Stick") };
		tree.dropPrefab = Load ("Items/Log");
		return tree;
	}

	/// <summary>A slot: its background image, an icon and a count text on children.</summary>
	static T Slot<T> (GameObject go) where T : BaseSlot
	{
		go.AddComponent<RectTransform> ();
		Image background = go.AddComponent<Image> ();
		T slot = go.AddComponent<T> ();
		slot.backGround = background;
		slot.image = Img ("Icon", go.transform);
		slot.countText = Txt ("Count", go.transform);
		// A new slot is marked empty, with its icon and count children made but left blank.
		slot.isEmpty = true;
		return slot;
	}

	static T Slot<T> (string name, Transform parent) where T : BaseSlot
	{
		// This overload first makes the UI object under the parent; the equip slots and the fast
		// slots are built through it.
		return Slot<T> (Ui (name, parent));
	}

	/// <summary>A prefab filed under the path, named after its last part. It is an asset before anything is added.</summary>
	static GameObject Prefab (string path)
	{
		// The name is the part after the last slash, so "Items/Apple" gives "Apple"; for "Player"
		// LastIndexOf returns -1, the start index becomes 0, and the whole path is the name.
		var go = new GameObject (path.Substring (path.LastIndexOf ('/') + 1));
		Resources.Register (path, go);
		return go;
	}

	static GameObject Load (string path)
	{
		return Resources.Load<GameObject> (path);
	}

	static AudioClip Clip (string name)
	{
		return Resources.Load<AudioClip> ("Sounds/" + name);
	}

	/// <summary>An object put under the parent (if any) before anything is added to it.</summary>
	static GameObject Obj (string name, Transform parent = null, bool active = true)
	{
		return Attach (new GameObject (name), parent, active);
	}

	static GameObject Obj (string name, Transform parent, float x, float y, float z)
	{
		GameObject go = Obj (name, parent);
		// The position is set after parenting, so the coordinates are world coordinates whatever
		// the parent is.
		go.transform.position = new Vector3 (x, y, z);
		return go;
	}

	static GameObject Ui (string name, Transform parent, bool active = true)
	{
		var go = new GameObject (name);
		// The RectTransform is added before the object is parented, so SetParent works on the UI
		// transform.
		go.AddComponent<RectTransform> ();
		return Attach (go, parent, active);
	}

	static GameObject Attach (GameObject go, Transform parent, bool active)
	{
		if (parent != null)
			go.transform.SetParent (parent, false);
		// The object is deactivated after it has been parented and before the caller adds any
		// components.
		if (!active)
			go.SetActive (false);
		return go;
	}

	static Image Img (string name, Transform parent)
	{
		return Ui (name, parent).AddComponent<Image> ();
	}

	static Text Txt (string name, Transform parent, string text = "")
	{
		Text t = Ui (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	static GameObject Btn (string name, Transform parent, bool active = true)
	{
		GameObject go = Ui (name, parent, active);
		go.AddComponent<Image> ();
		go.AddComponent<Button> ();
		return go;
	}

	/// <summary>Joins a button's click to its handler, as the scene file's listener does.</summary>
	static GameObject OnClick (this GameObject button, UnityAction handler)
	{
		// The button is returned so that OnClick can be chained inside Set calls.
		button.GetComponent<Button> ().onClick.AddListener (handler);
		return button;
	}

	static Toggle Tgl (string name, Transform parent)
	{
		GameObject go = Ui (name, parent);
		// The GetComponent calls below rely on ToggleSettingsView having brought a
		// ToggleSpriteSwap and a Toggle onto the object when it was added.
		go.AddComponent<ToggleSettingsView> ();
		go.GetComponent<ToggleSpriteSwap> ().Set ("tergetGraphic", Img ("Check", go.transform))
			.Set ("on", new Sprite { name = "On" }).Set ("off", new Sprite { name = "Off" });
		return go.GetComponent<Toggle> ();
	}

	static BoxCollider Box (GameObject go, Vector3 center, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.center = center;
		box.size = size;
		// Boxes are solid unless the caller asks for a trigger, while Sphere below always makes a
		// trigger.
		box.isTrigger = trigger;
		return box;
	}

	static SphereCollider Sphere (GameObject go, float radius)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider> ();
		sphere.radius = radius;
		sphere.isTrigger = true;
		return sphere;
	}

	/// <summary>
	/// Sets a field or property by name, private or inherited, as the editor's serialized data does.
	/// </summary>
	public static T Set<T> (this T target, string member, object value) where T : Component
	{
		// DeclaredOnly, together with walking BaseType, reaches private members declared on base
		// classes, which a single lookup on the derived type would not return.
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		// At each level, from the runtime type upward, a field is tried before a property, and the
		// first match wins.
		for (Type t = target.GetType (); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField (member, all);
			if (f != null) {
				f.SetValue (target, value);
				return target;
			}
			PropertyInfo p = t.GetProperty (member, all);
			// A property counts only if it has a setter, private or public; a getter-only property
			// is passed over and the search goes on to the base type.
			if (p != null && p.GetSetMethod (true) != null) {
				p.GetSetMethod (true).Invoke (target, new[] { value });
				return target;
			}
		}
		// When no level has the member, scene building stops here with the type and the member
		// name.
		throw new MissingMemberException (target.GetType ().Name, member);
	}
}
