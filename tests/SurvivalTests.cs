/*
 * Drives the game scene through its survival systems: fishing, the once-a-second stat tick with
 * its warmth rules, damage from an empty stat, gold saving, campfires, healing, oxygen underwater
 * and the background music. Static helpers read the live singletons, find interface objects by
 * slash-separated path under the HUD, and read the music source from a private field by
 * reflection. Dive and Attack move the player or press the attack button, then advance the
 * simulated clock, so each assertion sees the state after that many seconds.
 */
using System.IO;
using System.Reflection;
using CnControls;
using Fishing;
using GameEvents;
using GameItems;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests : SceneTest
{
	static PlayerStats P { get { return PlayerStats.instance; } }
	static InterfaceController Hud { get { return InterfaceController.Instance; } }
	/// <summary>
	/// Walks the path one name at a time with Transform.Find; a missing name gives null, and the
	/// next step or the caller then fails with a NullReferenceException.
	/// </summary>
	static Transform Ui (string path)
	{
		Transform t = Hud.transform;
		foreach (string n in path.Split ('/')) t = t.Find (n);
		return t;
	}
	static string Text (string path) { return Ui (path).GetComponent<Text> ().text; }
	static int Count (AllItems item) { return InventoryDB.inventoryDB.GetRecord ((int)item).count; }
	/// <summary>
	/// Reads the private audioSource field of the SoundSystem instance by reflection; every
	/// lastPlayed, clip and volume check on music goes through it.
	/// </summary>
	static AudioSource Music { get { return (AudioSource)typeof (SoundSystem).GetField ("audioSource", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (SoundSystem.instance); } }
	static string LastLog { get { return Ui ("Log").GetComponentInChildren<LoggingSlot> ().countText.text; } }
	static bool Over { get { return Hud.gameOverPanel.activeSelf; } }

	void Dive (float y, float seconds)
	{
		// Below zero the player is placed at x 30, at or above zero at x 0, with z always 0, and
		// then the clock runs.
		Scenes.player.transform.position = new Vector3 (y < 0 ? 30f : 0f, y, 0f);
		StandIn.Run (seconds);
	}

	void Attack (float seconds)
	{
		// The button is held for one 0.1 s step and then released, so the attack is read as a
		// single press before the wait.
		CnInputManager.SetButton ("Attack", true);
		StandIn.Run (0.1f);
		CnInputManager.SetButton ("Attack", false);
		StandIn.Run (seconds);
	}

	[Fact]
	public void FishingNeedsHookAndWaterThenCatchesOrMissesLosingAHook ()
	{
		Load ("GameScene", 0.5f);
		InventoryDB.inventoryDB.AddItem ((int)AllItems.FishingRod, 1);
		EquipSystem.Instance.EquipItem ((int)AllItems.FishingRod);
		// With the rod equipped but no hook in the inventory, attacking shows the hook tip.
		Attack (1f);
		Assert.Equal ("Not enough hooks.", Text ("Tip/Text"));
		InventoryDB.inventoryDB.AddItem ((int)AllItems.Hook, 1);
		// A hook alone is not enough: at the load position the cast is refused with an error
		// dialog, which is closed before moving.
		Attack (1f);
		Assert.Equal ("You can't go fishing here.", Text ("ErrorDialog/Text"));
		ErrorDialog.instance.SetActive (false);

		// From the shore with the camera rig turned 90 degrees about y the cast goes through, and
		// twelve seconds let the line go out and the tap button come up.
		Scenes.player.transform.position = Scenes.shore;
		Scenes.cameraRig.transform.rotation = Quaternion.Euler (0f, 90f, 0f);
		FishingTapButton tap = Hud.GetComponentInChildren<FishingTapButton> (true);
		Attack (12f);
		// While the line is out, attack casts no second time.
		float durability = EquipSystem.Instance.equipedItemDurability;
		Attack (0.5f);
		Assert.Equal (durability, EquipSystem.Instance.equipedItemDurability);
		// Pulls every 0.1 s until the tap button hides, at most 150 times, which is 15 seconds, so
		// a stuck minigame ends the loop and fails the count check.
		for (int i = 0; i < 150 && tap.gameObject.activeInHierarchy; i++) {
			tap.Pull ();
			StandIn.Run (0.1f);
		}
		// A catch adds one fish, logs its name and closes the fishing panel.
		Assert.Equal (1, Count (AllItems.Fish));
		Assert.Equal ("Fish", LastLog);
		Assert.False (Ui ("GameCanvas/Fishing/Panel").gameObject.activeSelf);

		// Set writes the field chanseToLoseHook by name; at 1, one pull and eight idle seconds
		// leave the button gone, the last hook spent, and the failure shown in both the dialog and
		// the log.
		Hud.GetComponentInChildren<FishingSystem> ().Set ("chanseToLoseHook", 1f);
		StandIn.Run (5f);
		Attack (12f);
		tap.Pull ();
		StandIn.Run (8f);
		Assert.False (tap.gameObject.activeInHierarchy);
		Assert.Equal (0, Count (AllItems.Hook));
		Assert.Equal ("Fishing failed. You lost a hook.", Text ("ErrorDialog/Text"));
		Assert.Equal ("FAIL", LastLog);
		Assert.Empty (errors);
	}

	[Fact]
	public void TapButtonHidesItsTipForASecondAndJumpsWithinItsRange ()
	{
		Load ("GameScene", 0.5f);
		// Starting fishing through the event skips the rod and hook checks; ten seconds bring the
		// tap button up.
		EventManager.Instance.OnStartFishing ();
		StandIn.Run (10f);
		FishingTapButton tap = Hud.GetComponentInChildren<FishingTapButton> ();
		GameObject tip = tap.transform.Find ("Tip").gameObject;
		Vector3 start = tap.transform.localPosition;
		// Twelve pulls half a second apart, with the tip off right after each pull.
		for (int i = 0; i < 12; i++) {
			tap.Pull ();
			Assert.False (tip.activeSelf);
			StandIn.Run (0.5f);
		}
		Vector3 now = tap.transform.localPosition;
		Assert.NotEqual (start, now);
		// Every jump keeps the button's local x within -200 to 200 and y within -100 to 100.
		Assert.InRange (now.x, -200f, 200f);
		Assert.InRange (now.y, -100f, 100f);
		// Half a second has passed since the last pull, so 0.6 more makes 1.1 s, past the one
		// second the tip stays hidden.
		StandIn.Run (0.6f);
		Assert.True (tip.activeSelf);
	}

	[Fact]
	public void StatsTickDrainsWarmsShowsBarsAndEndsTheGameOnce ()
	{
		Load ("GameScene", 0.5f);
		float eat = P.eat_Level, water = P.water_Level, warm = P.warm_Level;
		StandIn.Run (1f);
		// One daytime second lowers eat and water by 1 and raises warmth by 1, and each bar's fill
		// is its level over its maximum.
		Assert.Equal (new[] { eat - 1, water - 1, warm + 1 }, new[] { P.eat_Level, P.water_Level, P.warm_Level });
		Assert.Equal (P.eat_Level / PlayerStats.maxEat, Hud.eatImage.fillAmount);
		Assert.Equal (P.water_Level / PlayerStats.maxWater, Hud.waterImage.fillAmount);
		Assert.Equal (P.warm_Level / PlayerStats.maxWarmLevel, Hud.temperatureImage.fillAmount);
		// At hour 22 warmth falls by 1 instead, back to its start value; rain plus swimming then
		// costs 5 in one second, and being inside with both still set costs 3 more, ending at warm
		// - 8.
		TOD_Sky.Instance.Cycle.Hour = 22f;
		StandIn.Run (1f);
		Assert.Equal (warm, P.warm_Level);
		RainScript.instance.isRain = true;
		UserControl.Instance.SetSwim (true);
		StandIn.Run (1f);
		Assert.Equal (warm - 5, P.warm_Level);
		MySingleton.Instance.isPlayerInside = true;
		StandIn.Run (1f);
		Assert.Equal (warm - 8, P.warm_Level);

		// At 120 health the heal button shows and the health bar reads 0.2.
		P.health_Level = 120;
		StandIn.Run (1f);
		Assert.True (Hud.healButton.activeSelf);
		Assert.Equal (0.2f, Hud.hpImage.fillAmount);
		// With one health and no food the next tick ends the game; two further seconds leave eat
		// unchanged, so ticks stop after game over, and the GameOver track was played.
		P.health_Level = 1;
		P.eat_Level = 0;
		StandIn.Run (1f);
		Assert.True (Over);
		eat = P.eat_Level;
		StandIn.Run (2f);
		Assert.Equal (eat, P.eat_Level);
		Assert.Equal ("GameOver", Music.lastPlayed.name);
	}

	[Theory]
	[InlineData ("eat_Level", "I'm so hungry")]
	[InlineData ("water_Level", "I need some water")]
	[InlineData ("warm_Level", "I feel so cold!")]
	public void AnEmptyStatHurtsAndSaysSo (string stat, string tip)
	{
		Load ("GameScene", 0.5f);
		// At hour 22 warmth falls each tick, so zeroing it also checks that it is kept at 0 or
		// above.
		TOD_Sky.Instance.Cycle.Hour = 22f;
		P.Set (stat, 0f);
		StandIn.Run (1f);
		// Any single empty stat costs exactly one health in the first second and shows its own
		// tip.
		Assert.Equal (PlayerStats.maxHealth - 1, P.health_Level);
		Assert.Equal (tip, Text ("Tip/Text"));
		Assert.True (P.warm_Level >= 0f);
	}

	[Fact]
	public void GoldIsShownSavedAndReadAgainOnTheNextStart ()
	{
		Load ("GameScene", 0.5f);
		SmartLocalization.LanguageManager.Instance.ChangeLanguage ("ru");
		// 5 through the event and 2 directly make 7; after the switch to Russian the text is the
		// count, a line break and the Russian label.
		EventManager.Instance.AddGold (5);
		P.AddGold (2);
		Assert.Equal ("7\nЗОЛОТО", Hud.goldCountText.text);
		// The sum is stored under GOLD in PlayerPrefs, logged as the cloud total, and written by
		// Synchronise to the key-value JSON in this test's own data folder.
		Assert.Equal (7, PlayerPrefs.GetInt ("GOLD"));
		Assert.Equal ("Gold", Music.lastPlayed.name);
		Assert.True (Logged ("Cloud Gold Total / 7"));
		VoxelBusters.NativePlugins.NPBinding.CloudServices.Synchronise ();
		Assert.Contains ("\"GOLD\":7", File.ReadAllText (Path.Combine (Application.persistentDataPath, "CloudKeyValueStore.json")));

		// Loading the scene again reads the 7 back into goldValue and the HUD text.
		Load ("GameScene", 0.5f);
		Assert.Equal (7, P.goldValue);
		Assert.StartsWith ("7\n", Hud.goldCountText.text);
	}

	[Fact]
	public void LitFireWarmsAndShowsItsIndicatorHealingAddsHalf ()
	{
		Load ("GameScene", 0.5f);
		// Inside the lit campfire's sphere the indicator shows and warmth rises 6 in a second
		// against the plain tick's 1; after leaving, only 1 is added, reaching warm + 7.
		Collider fire = Scenes.campfire.GetComponent<SphereCollider> ();
		GameObject indicator = Scenes.campfire.GetComponent<GameFire> ().indicator;
		float warm = P.warm_Level;
		Scenes.player.SendMessage ("OnTriggerEnter", fire);
		StandIn.Run (1f);
		Assert.True (indicator.activeSelf);
		Assert.Equal (warm + 6, P.warm_Level);
		Scenes.player.SendMessage ("OnTriggerExit", fire);
		StandIn.Run (1f);
		Assert.False (indicator.activeSelf);
		Assert.Equal (warm + 7, P.warm_Level);

		// Tapping Heal at 100 health gives 400; a further HealUp is capped at maxHealth after a
		// second.
		P.health_Level = 100;
		Tap (Hud.healButton.transform.parent, "Heal");
		Assert.Equal (400, P.health_Level);
		P.HealUp ();
		StandIn.Run (1f);
		Assert.Equal (PlayerStats.maxHealth, P.health_Level);
	}

	[Fact]
	public void FireWarmsOnlyWhileLitAndBelowThreeQuarters ()
	{
		Load ("GameScene", 0.5f);
		// A fresh Campfire from Resources is unlit: entering and leaving it while inside the lit
		// fire leaves its indicator off and the lit fire still adding 6.
		GameObject cold = Object.Instantiate (Resources.Load<GameObject> ("Items/Campfire"));
		Scenes.player.SendMessage ("OnTriggerEnter", cold.GetComponent<Collider> ());
		Scenes.player.SendMessage ("OnTriggerEnter", Scenes.campfire.GetComponent<SphereCollider> ());
		Scenes.player.SendMessage ("OnTriggerExit", cold.GetComponent<Collider> ());
		Assert.False (cold.GetComponent<GameFire> ().indicator.activeSelf);
		float warm = P.warm_Level;
		StandIn.Run (1f);
		Assert.Equal (warm + 6, P.warm_Level);
		// At exactly three quarters of maxWarmLevel the fire adds nothing, leaving only the plain
		// tick's 1.
		P.warm_Level = PlayerStats.maxWarmLevel * 0.75f;
		StandIn.Run (1f);
		Assert.Equal (PlayerStats.maxWarmLevel * 0.75f + 1, P.warm_Level);
	}

	[Fact]
	public void UnderWaterTheOxygenRunsOutAfter25SecondsUnlessSurfacing ()
	{
		Load ("GameScene", 0.5f);
		GameWater water = GameWater.instance;
		// Fifteen seconds at y -2 turn the water surface over, show the underwater view and oxygen
		// panel, switch on fog and swimming, and leave about 0.4 oxygen, as 10 of 25 seconds
		// remain.
		Dive (-2f, 15f);
		Assert.True (water.transform.up.y < 0f);
		Assert.True (water.underwater.activeSelf && water.oxygenPanel.activeSelf);
		Assert.True (SettingsController.Instance.underwaterFog && Scenes.player.GetComponent<Animator> ().GetBool ("Swim"));
		Assert.InRange (water.oxygenFill.fillAmount, 0.35f, 0.45f);
		bool dried = false;
		EventManager.Instance.dryLense += () => dried = true;
		// Surfacing raises dryLense and turns all of that off again.
		Dive (1f, 1f);
		Assert.True (dried);
		Assert.False (water.oxygenPanel.activeSelf || water.underwater.activeSelf || SettingsController.Instance.underwaterFog
			|| Scenes.player.GetComponent<Animator> ().GetBool ("Swim"));
		Assert.True (water.transform.up.y > 0f);
		// A second 15 s dive does not end the game, so the oxygen refilled at the surface; 11 more
		// seconds, 26 in all, run past the 25-second supply.
		Dive (-2f, 15f);
		Assert.False (Over);
		StandIn.Run (11f);
		Assert.True (Over);
	}

	[Theory]
	[InlineData (-2f, 12f, "Underwater")]
	[InlineData (-1f, 12f, "Beach")]
	[InlineData (1f, 12f, "JungleDay")]
	[InlineData (1f, 22f, "JungleNight")]
	public void BackgroundTrackFollowsCameraHeightAndTimeOfDay (float y, float hour, string clip)
	{
		Load ("GameScene", 0.5f);
		// Kinematic, so gravity does not pull the player away from the height Dive sets.
		Scenes.player.GetComponent<Rigidbody> ().isKinematic = true;
		TOD_Sky.Instance.Cycle.Hour = hour;
		Dive (y, 5f);
		// After five seconds the clip chosen for that height and hour plays at full volume to two
		// decimals.
		Assert.Equal (clip, Music.clip.name);
		Assert.Equal (1f, Music.volume, 2);
	}

	[Fact]
	public void SoundToggleMutesEvenDuringAFadeAndTheTrackFollowsAfter ()
	{
		Load ("GameScene", 2f);
		TOD_Sky.Instance.Cycle.Hour = 22f;
		StandIn.Run (0.5f);
		// Muting mid-fade still reaches 0; the hour is switched to day while muted, and
		// re-enabling brings in JungleDay at 1.
		EventManager.Instance.SetSoundEnabled (false);
		StandIn.Run (2f);
		Assert.Equal (0f, Music.volume);
		TOD_Sky.Instance.Cycle.Hour = 12f;
		StandIn.Run (2f);
		EventManager.Instance.SetSoundEnabled (true);
		StandIn.Run (2.5f);
		Assert.Equal ("JungleDay", Music.clip.name);
		Assert.Equal (1f, Music.volume, 2);
		// A volume set to 0.5 is the level the next crossfade, to JungleNight, ends at.
		SoundSystem.instance.SetVolume (0.5f);
		TOD_Sky.Instance.Cycle.Hour = 22f;
		StandIn.Run (2.5f);
		Assert.Equal ("JungleNight", Music.clip.name);
		Assert.Equal (0.5f, Music.volume, 2);
	}
}
