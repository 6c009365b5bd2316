/*
 * Drives the interface through its public controllers, including tips, the error dialog,
 * localization, level loading, save slots, cloud saves, content slots, the debug panel, gestures
 * and settings views. Each test then checks the resulting hierarchy, files or log. Find walks a
 * slash-separated path from a named root, Ui fetches a component there, and KeysFile builds a
 * slot's keys file path. Relaunch resets the simulated engine but keeps the save folder, so
 * anything stored in PlayerPrefs or files carries over to the next load. Tests that change static
 * flags or write files put some of them back afterwards.
 */
using System.IO;
using System.Threading;
using GameEvents;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InterfaceTests : SceneTest
{
	static GameObject Find (string path, string root = "Interface")
	{
		// GameObject.Find only finds active objects, so the root must be active. Transform.Find
		// also reaches inactive children. A missing name yields null, and the next step then
		// throws.
		Transform t = GameObject.Find (root).transform;
		foreach (string name in path.Split ('/'))
			t = t.Find (name);
		return t.gameObject;
	}

	static T Ui<T> (string path) { return Find (path).GetComponent<T> (); }

	/// <summary>A new launch of the application: the same save folder, a fresh engine.</summary>
	void Relaunch (string scene)
	{
		// The engine is reset first, then the scenes are registered again, and only then is the
		// scene loaded.
		StandIn.Reset ();
		Scenes.Register ();
		Load (scene);
	}

	/// <summary>
	/// The slot number is appended directly to keysFileName with no separator.
	/// </summary>
	static string KeysFile (int slot) { return SaveController.GetPath () + SaveController.keysFileName + slot; }

	[Fact]
	public void TipShowsLocalizedForThreeSecondsThenFadesAndAStaticTipStays ()
	{
		Load ("GameScene");
		LanguageManager.Instance.ChangeLanguage ("ru");
		Text text = Ui<Text> ("Tip/Text");
		Image background = Ui<Image> ("Tip");
		EventManager.Instance.SetTip ("Not enough arrows.");
		// At 2.9 s the tip is still fully opaque. At 4.1 s it has faded and its background is off.
		StandIn.Run (2.9f);
		Assert.Equal ("Недостаточно стрел.", text.text);
		Assert.True (background.enabled && text.color.a == 1f);
		StandIn.Run (1.2f);
		Assert.False (background.enabled);
		Assert.Equal (0f, text.color.a);
		EventManager.Instance.SetTip ("Not enough hooks.");
		// A static tip set after a timed one is still fully visible 6 s later.
		EventManager.Instance.SetStaticTip ("GOLD");
		StandIn.Run (6f);
		Assert.Equal ("ЗОЛОТО", text.text);
		Assert.True (background.enabled && text.color.a == 1f);
		// The background is optional for a static tip too.
		Object.FindObjectOfType<TipsController> ().Set ("background", (Image)null);
		// Without a background, the static tip still sets the localized text.
		EventManager.Instance.SetStaticTip ("Not enough hooks.");
		Assert.Equal ("Недостаточно крючков.", text.text);
	}

	[Fact]
	public void ErrorDialogShowsTheTranslationWithTheButtonsOfItsActionType ()
	{
		Load ("GameScene");
		LanguageManager.Instance.ChangeLanguage ("ru");
		GameObject action = Find ("ErrorDialog/Action"), close = Find ("ErrorDialog/Close");
		// The action type alone picks the buttons: onlyCansel shows Close, onlyAction shows
		// Action, and ActionCansel shows both.
		ErrorDialog.instance.SetError (ErrorDialog.ErrorType.Fishing, ErrorDialog.ActionType.onlyCansel);
		Assert.True (Find ("ErrorDialog").activeSelf);
		Assert.Equal ("Здесь нельзя рыбачить.", Ui<Text> ("ErrorDialog/Text").text);
		Assert.True (!action.activeSelf && close.activeSelf);
		ErrorDialog.instance.SetError (ErrorDialog.ErrorType.Fishing, ErrorDialog.ActionType.onlyAction);
		Assert.True (action.activeSelf && !close.activeSelf);
		ErrorDialog.instance.SetError (ErrorDialog.ErrorType.Fishing, ErrorDialog.ActionType.ActionCansel);
		Assert.True (action.activeSelf && close.activeSelf);
	}

	[Fact]
	public void ErrorDialogFallsBackToEnglishAndAnActionReplacesTheEarlierOne ()
	{
		Load ("GameScene");
		string file = Path.Combine (Application.streamingAssetsPath, "Localization", "xx.txt");
		// An empty language file for "xx" has no translations, so the dialog text falls back to
		// English.
		File.WriteAllText (file, "");
		try {
			LanguageManager.Instance.ChangeLanguage ("xx");
			string ran = "";
			ErrorDialog.instance.SetError (ErrorDialog.ErrorType.CraftFail, () => ran += "first");
			// The second SetError replaces the first action instead of adding to it, so the click
			// runs only "second".
			ErrorDialog.instance.SetError (ErrorDialog.ErrorType.HookLosed, () => ran += "second");
			Ui<Button> ("ErrorDialog/Action").onClick.Invoke ();
			Assert.Equal ("second", ran);
			Assert.Equal ("Fishing failed. You lost a hook.", Ui<Text> ("ErrorDialog/Text").text);
			// An action type, with no action of its own, drops the earlier action too.
			ErrorDialog.instance.SetError (ErrorDialog.ErrorType.Fishing, ErrorDialog.ActionType.onlyAction);
			// Nothing runs now, so ran stays "second".
			Ui<Button> ("ErrorDialog/Action").onClick.Invoke ();
			Assert.Equal ("second", ran);
			// A null action shows only the Close button.
			ErrorDialog.instance.SetError (ErrorDialog.ErrorType.CantSleep, null);
			Assert.True (!Find ("ErrorDialog/Action").activeSelf && Find ("ErrorDialog/Close").activeSelf);
		} finally {
			// The file is deleted even when an assertion fails, so later tests never see language
			// xx.
			File.Delete (file);
		}
	}

	[Fact]
	public void RussianSwitchesMatchingTextsAndFontAndIsRememberedAtTheNextStart ()
	{
		Load ("MainMenu");
		Assert.True (Find ("BundlePanel", "Canvas").activeSelf);
		Dropdown languages = GameObject.Find ("Languages").GetComponent<Dropdown> ();
		// In this menu, index 1 selects Russian. SetLocale reads the dropdown and switches both
		// the matching texts and the font.
		languages.value = 1;
		Localization.instance.SetLocale (languages);
		Text newGame = GameObject.Find ("New Game").GetComponent<Text> ();
		Assert.Equal ("Новая игра", newGame.text);
		Assert.Equal ("ru", newGame.font.name);
		Assert.Equal ("Топор", Localization.GetItemName ("Axe"));
		// An item name with no translation comes back unchanged.
		Assert.Equal ("Unknown", Localization.GetItemName ("Unknown"));
		// After the relaunch the language is remembered, so Exit shows in Russian.
		Relaunch ("MainMenu");
		Assert.Equal ("Выход", GameObject.Find ("Exit").GetComponent<Text> ().text);
	}

	[Fact]
	public void NewGameGoesThroughTheLoadingSceneToTheTutorialThenToSlotZero ()
	{
		// Quality level 3 set before loading ends up as 1 once the main menu has loaded.
		QualitySettings.SetQualityLevel (3);
		Load ("MainMenu");
		Assert.Equal (1, QualitySettings.GetQualityLevel ());
		// NewGame passes through loadingScene. One frame later the tutorial is loaded and the bar
		// is more than half full. Tutorial is not set yet at this point.
		LevelLoader.Instance.NewGame ("GameScene");
		StandIn.Frame (0.02f);
		Assert.Equal ("loadingScene", Application.loadedLevelName);
		Image bar = Object.FindObjectOfType<StartLevelLoading> ().loadBarFillImage;
		StandIn.Frame (0.02f);
		Assert.Equal ("TutorialEvolve", Application.loadedLevelName);
		Assert.True (bar.fillAmount > 0.5f);
		Assert.True (Logged ("screen loadingScene") && Logged ("screen TutorialEvolve"));
		Assert.Empty (errors);

		// Once Tutorial is 1, NewGame goes straight to the requested scene, resets saveID from 3
		// to 0 and marks a new game. LoadLevel2 clears that mark.
		PlayerPrefs.SetInt ("Tutorial", 1);
		MySingleton.saveID = 3;
		Load ("MainMenu");
		LevelLoader.Instance.NewGame ("GameScene");
		StandIn.Run (0.1f);
		Assert.Equal ("GameScene", Application.loadedLevelName);
		Assert.True (MySingleton.saveID == 0 && MySingleton.isNewGame);
		Load ("MainMenu");
		LevelLoader.Instance.LoadLevel2 ("TutorialEvolve");
		StandIn.Run (0.1f);
		Assert.Equal ("TutorialEvolve", Application.loadedLevelName);
		Assert.False (MySingleton.isNewGame);
	}

	[Fact]
	public void MenuSwitchesSetTheirFlagsAndASceneLoadsAdditivelyAtStart ()
	{
		// Registers a scene whose only content is an object named "Extra", for the additive loader
		// to load.
		StandIn.RegisterScene ("Extra", () => new GameObject ("Extra"));
		Load ("MainMenu");
		LevelLoader.Instance.SetLow (true);
		LevelLoader.Instance.SetCreativ (true);
		Assert.True (LocationLoader.forceLow && MySingleton.isCreative);
		// The flags are static and outlive the scene, so they are switched back.
		LevelLoader.Instance.SetLow (false);
		LevelLoader.Instance.SetCreativ (false);
		new GameObject ("Loader").AddComponent<LoadAdditiveAtStart> ().Set ("Name", "Extra");
		StandIn.Run (0.1f);
		Assert.NotNull (GameObject.Find ("Extra"));
		// An additive load leaves MainMenu as the loaded level.
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		LevelLoader.Instance.ExitGame ();
		Assert.True (Logged ("session stopped"));
	}

	[Fact]
	public void ASaveSlotShowsOnlyWithItsKeysFileAndLoadsOrDeletesIt ()
	{
		// Slot 1 has a SaveTime that appears as its date text. Slot 2's SaveTime is not a date.
		// Slot 0 has no file and stays hidden.
		File.WriteAllText (KeysFile (1), "Gold=5\nSaveTime=01.02.2024 10:30\n");
		File.WriteAllText (KeysFile (2), "SaveTime=x\n");
		Load ("MainMenu");
		Assert.False (Find ("LoadSlot0", "Canvas").activeSelf);
		LoadSlot one = Find ("LoadSlot1", "Canvas").GetComponent<LoadSlot> ();
		Assert.True (one.gameObject.activeSelf);
		Assert.Equal ("01.02.2024 10:30", Find ("LoadSlot1/Date", "Canvas").GetComponent<Text> ().text);
		LoadSlot two = Find ("LoadSlot2", "Canvas").GetComponent<LoadSlot> ();
		// Delete removes the keys file and hides the slot.
		two.Delete ();
		Assert.False (File.Exists (KeysFile (2)) || two.gameObject.activeSelf);
		one.Loading ();
		StandIn.Run (0.1f);
		Assert.Equal ("GameScene", Application.loadedLevelName);
		// Loading sets saveID to the slot's number. saveID is static, so it is reset afterwards.
		Assert.Equal (1, MySingleton.saveID);
		MySingleton.saveID = 0;
	}

	[Fact]
	public void FirstLaunchIsLoggedAndRateUsShowsFromTheSecondLaunchUntilAnswered ()
	{
		// With 512 MB of reported memory, the first launch sets forceLow and logs it. The static
		// flag is cleared afterwards.
		SystemInfo.systemMemorySize = 512;
		Load ("MainMenu", 0.5f);
		Assert.True (Logged ("session started") && Logged ("event Default Category / FirstLaunch") && Logged ("forceLow = true"));
		Assert.True (LocationLoader.forceLow);
		LocationLoader.forceLow = false;
		// Rate Us stays hidden on the first launch and appears from the second. Once SetInt has
		// answered it, it stays hidden on later launches.
		Assert.False (Find ("MoreGames/RateUs", "Canvas").activeSelf);
		Relaunch ("MainMenu");
		Assert.True (Find ("MoreGames/RateUs", "Canvas").activeSelf);
		Object.FindObjectOfType<MoreGames> ().SetInt ();
		Relaunch ("MainMenu");
		Assert.False (Find ("MoreGames/RateUs", "Canvas").activeSelf);
	}

	[Fact]
	public void MoreGamesOpensTheStoreAndQuits ()
	{
		Load ("MainMenu");
		MoreGames more = Object.FindObjectOfType<MoreGames> ();
		// ShowRateUs(true) shows the panel directly.
		MoreGames.ShowRateUs (true);
		Assert.True (Find ("MoreGames/RateUs", "Canvas").activeSelf);
		more.OpenURL ("market://details");
		more.ExitButton ();
		Assert.True (Logged ("OpenURL market://details") && Logged ("session stopped"));
	}

	[Fact]
	public void CloudSavesRoundTripAFileIntoTheSaveFolder ()
	{
		Load ("GameScene");
		// The bytes include 0 and 255 to check that raw data survives the round trip. Saving
		// writes the key-value store file, and synchronizing writes the same name into the save
		// folder.
		var bytes = new byte[] { 0, 7, 128, 255 };
		CloudServicesManager.Instance.SaveCloudFile (SaveController.keysFileName + "3", bytes);
		Assert.True (File.Exists (Path.Combine (Application.persistentDataPath, "CloudKeyValueStore.json")));
		CloudServicesManager.Instance.SynctonizeAllSaves ();
		Assert.Equal (bytes, File.ReadAllBytes (KeysFile (3)));
		// A missing cloud file only logs "Not Found" and writes nothing.
		CloudServicesManager.Instance.GetCloudFile ("Missing");
		Assert.True (Logged ("MissingCloud Not Found") && !File.Exists (SaveController.GetPath () + "Missing"));
	}

	[Fact]
	public void OfflineCloudCallsOnlyLog ()
	{
		// With no network the cloud services never initialise, so each call only logs.
		// Reachability is restored in finally.
		Application.internetReachability = NetworkReachability.NotReachable;
		try {
			Load ("GameScene");
			CloudServicesManager.Instance.SaveCloudFile ("Offline", new byte[] { 1 });
			CloudServicesManager.Instance.GetCloudFile ("Offline");
			CloudServicesManager.Instance.SetInteger ("Gold", 1);
		} finally {
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		Assert.True (Logged ("!cs.m_isInitialised"));
		Assert.False (File.Exists (SaveController.GetPath () + "Offline"));
		Assert.Empty (errors);
	}

	[Fact]
	public void AContentSlotLoadsItsPrefabFromItsBundleAndLightsOnlyItsIndicator ()
	{
		Load ("GameScene");
		string bundle = Path.Combine (Application.persistentDataPath, "food");
		// The bundle file lists asset paths and is loaded through a file URL.
		File.WriteAllText (bundle, "Items/Coffee\nItems/Fish\n");
		ContentSlot first = Object.FindObjectOfType<ContentSlot> ();
		ContentSlot second = Object.Instantiate (first.gameObject, first.transform.parent).GetComponent<ContentSlot> ();
		// The third clone is never updated, so its indicator must stay off.
		Image third = Object.Instantiate (first.gameObject, first.transform.parent).transform.Find ("Indicator").GetComponent<Image> ();
		Assert.False (third.enabled);
		first.UpdateSlot ("Items/Coffee", "food", "file://" + bundle + "/");
		second.UpdateSlot ("Items/Fish", "food", "file://" + bundle + "/");
		Assert.Equal ("Items/Fish", second.transform.Find ("Title").GetComponent<Text> ().text);
		// Activating second after first moves the indicator, and only second's prefab is
		// instantiated.
		first.SetActiveThis ();
		second.SetActiveThis ();
		// Loading completes asynchronously, so frames are stepped with real sleeps, at most 500
		// times.
		for (int i = 0; i < 500 && !GameObject.Find ("Fish(Clone)"); i++) {
			StandIn.Frame (0.02f);
			Thread.Sleep (10);
		}
		// The extra 0.2 s gives any pending load time to finish, so the absence of Coffee is
		// meaningful.
		StandIn.Run (0.2f);
		Assert.NotNull (GameObject.Find ("Fish(Clone)"));
		Assert.Null (GameObject.Find ("Coffee(Clone)"));
		Assert.False (first.transform.Find ("Indicator").GetComponent<Image> ().enabled);
		Assert.True (second.transform.Find ("Indicator").GetComponent<Image> ().enabled);
		Assert.False (third.enabled);
		Assert.Empty (errors);
	}

	[Fact]
	public void CreativeObjectsAndTheDebugPanelStayHidden ()
	{
		Load ("GameScene");
		// A non-premium game hides the creative tools and the admin canvas and shows the survival
		// tools.
		Assert.False (MySingleton.isPremium);
		Assert.False (Find ("CreativeTools").activeSelf);
		Assert.True (Find ("SurvivalTools").activeSelf);
		Assert.False (Find ("AdminCanvas").activeSelf);
	}

	[Fact]
	public void DebugButtonsToggleTheWorldAndSetTheHour ()
	{
		Load ("GameScene");
		FPSTEST debug = Object.FindObjectOfType<FPSTEST> ();
		Slider slider = new GameObject ("Hour").AddComponent<Slider> ();
		slider.maxValue = 24f;
		// A slider at 15 out of 24 sets the sky hour to exactly 15.
		slider.value = 15f;
		debug.SetTimeOfDay (slider);
		Assert.Equal (15f, TOD_Sky.Instance.Cycle.Hour);
		// Each Swap call toggles its target once from the loaded state, so everything goes off. A
		// second SwapSkyEnable turns the sky back on.
		debug.SwapSkyEnable ();
		debug.SwapWaterEnable ();
		debug.SwapCanvases ();
		debug.SwapTerrains ();
		debug.SwapLocation ();
		Assert.False (Scenes.sky.activeSelf || Object.FindObjectOfType<SunController> ().enabled);
		Assert.False (Scenes.water.activeSelf || Find ("GameCanvas").activeSelf || Scenes.terrain.GetComponent<Renderer> ().enabled);
		// GameObject.Find skips inactive objects, so a location that has been switched off returns
		// null.
		Assert.Null (GameObject.Find ("Location"));
		debug.SwapSkyEnable ();
		Assert.True (Scenes.sky.activeSelf);
	}

	[Fact]
	public void GestureHintsShowTheirTypeAndPlay ()
	{
		Load ("GameScene");
		// SlideAllAxis shows both axis hints. Tap hides them, shows the tap hint and plays the Tap
		// clip together with the blink.
		GestureManager.Instance.StartGesture (GestureManager.GestureType.SlideAllAxis);
		Assert.True (Find ("Gestures/Horizontal").activeSelf && Find ("Gestures/Vertical").activeSelf);
		GestureManager.Instance.StartGesture (GestureManager.GestureType.Tap);
		Assert.True (Find ("Gestures/Tap").activeSelf);
		Assert.False (Find ("Gestures/Horizontal").activeSelf || Find ("Gestures/Vertical").activeSelf);
		Animation anim = Ui<Animation> ("Gestures");
		Assert.Equal ("Tap", anim.clip.name);
		Assert.True (anim.isPlaying && Ui<Animation> ("Gestures/Blink").isPlaying);
	}

	[Fact]
	public void ToggleViewSetsTheToggleAndItsSprite ()
	{
		Load ("GameScene");
		ToggleSettingsView run = InterfaceController.Instance.runToggle.GetComponent<ToggleSettingsView> ();
		Image check = run.transform.Find ("Check").GetComponent<Image> ();
		// IsOn sets the underlying toggle and swaps the check sprite between On and Off.
		run.IsOn = true;
		Assert.True (InterfaceController.Instance.runToggle.isOn);
		Assert.Equal ("On", check.sprite.name);
		run.IsOn = false;
		Assert.Equal ("Off", check.sprite.name);
	}

	[Fact]
	public void WaterFollowsTheSettingsEvents ()
	{
		Load ("GameScene");
		var calm = new Material { name = "Calm" };
		// Settings events reach the water: the same material instance is assigned, and the
		// reflection component is disabled.
		EventManager.Instance.SetWaterMaterial (calm);
		EventManager.Instance.SetWaterReflection (false);
		Assert.Same (calm, Scenes.water.GetComponent<Renderer> ().sharedMaterial);
		Assert.False (Scenes.water.GetComponent<AQUAS_Reflection> ().enabled);
	}
}
