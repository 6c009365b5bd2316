/*
 * HUD controller that listens to EventManager, CookingPot, the day cycle and PlayerStats and
 * copies their values onto fill bars, texts and buttons. It also switches which panel or player
 * tab is visible. Every subscription in OnEnable has a matching removal in OnDisable, so a handler
 * added to one must be added to the other. ExecuteInEditMode makes these hooks run in the editor
 * as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using GameEvents;
using GameCook;

[ExecuteInEditMode()]
public class InterfaceController : MonoBehaviour {

	protected static InterfaceController instance;

	public static InterfaceController Instance {
		// The ?? assigns the search result to instance, so FindObjectOfType runs only while
		// instance is still null; Awake later sets it directly.
		get { return instance ?? (instance = FindObjectOfType<InterfaceController>());}
    }

	[SerializeField]GameObject gameCanvas;

	public Toggle runToggle;
	public Toggle crouchToggle;

	public GameObject gameOverPanel;
	public GameObject healButton;
	public Text goldCountText;
	public Text daysCountText;
	public RectTransform timePointer;

	public Image hpImage;
	public Image eatImage;
	public Image temperatureImage;
	public Image waterImage;
	public Image damageIndicator;
    public Image sleepIndicator;
	public Text arrowText;
	public Image torchSlotImage;

	public GameObject sleepIcon;
	public GameObject cookingButton;
	public GameObject upgradeButton;
	public GameObject containerCraft;
	public GameObject containerInventory;
	public GameObject containerCooking;

	public GameObject[] Panels;
	public GameObject[] PlayerTabs;

	public Text tabName;
	public GameObject controls;
	public GameObject placing;

	void Awake () {
		instance = this;
	}

	public static void SetActive(GameObject go, bool state){
		// A null target is reported as an error instead of throwing, but the message shows no name
		// because go is null there.
		if (go != null) {
			go.SetActive(state);
		} else {
			Debug.LogError ("InterfaceController: panel " + go + " not found");	
		}
    }

	void OnEnable() {
		GameEvents.EventManager.Instance.onFinishAddingGold += OnFinishAddingGold;

		CookingPot.onCookingTriggerEnter += SetActiveCookButton;
		CookingPot.onCookingTriggerExit += SetInactiveCookButton;

		GameEvents.EventManager.Instance.updateInterfaceEat += UpdateInterfaceEat;
		GameEvents.EventManager.Instance.updateInterfaceHealth += UpdateInterfaceHealth;
		GameEvents.EventManager.Instance.updateInterfaceTemperature += UpdateInterfaceTemperature;
		GameEvents.EventManager.Instance.updateInterfaceWater += UpdateInterfaceWater;
		GameEvents.EventManager.Instance.updateInterfaceTime += UpdateInterfaceTime;

		SunController.Instance.timeController.OnDay += RefreshDaysCounter;
		PlayerStats.playerStart += PlayerStart;
	}

	void RefreshDaysCounter(){
		Debug.LogWarning ("RefreshDaysCounter");
		// Shows the Day field of the sky cycle's DateTime and is refreshed each time OnDay fires.
		Instance.daysCountText.text = TOD_Sky.Instance.Cycle.DateTime.Day.ToString();
	}

	void OnDisable() {
		SunController.Instance.timeController.OnDay -= RefreshDaysCounter;
		GameEvents.EventManager.Instance.onFinishAddingGold -= OnFinishAddingGold;
		CookingPot.onCookingTriggerEnter -= SetActiveCookButton;
		CookingPot.onCookingTriggerExit -= SetInactiveCookButton;

		GameEvents.EventManager.Instance.updateInterfaceTime -= UpdateInterfaceTime;
		GameEvents.EventManager.Instance.updateInterfaceEat -= UpdateInterfaceEat;
		GameEvents.EventManager.Instance.updateInterfaceHealth -= UpdateInterfaceHealth;
		GameEvents.EventManager.Instance.updateInterfaceTemperature -= UpdateInterfaceTemperature;
		GameEvents.EventManager.Instance.updateInterfaceWater -= UpdateInterfaceWater;
		PlayerStats.playerStart -= PlayerStart;
	}

	public IEnumerator InterfaceSleep (float time) {
		sleepIcon.SetActive(false);
		sleepIndicator.enabled = true;
		// Counts elapsed time with Time.deltaTime, so this must run as a coroutine that yields
		// once per frame.
		for (var i = 0f; i < time; i += Time.deltaTime)
		{
			// The sine rises from 0 to 1 and falls back, so the screen fades to black and clears
			// again; with time 4, full black comes at i = 2.
			sleepIndicator.color = Color.Lerp(Color.clear, Color.black, Mathf.Sin(Mathf.PI * i / time));
			yield return null;
		}
		sleepIndicator.enabled = false;
	}


	void PlayerStart() {
		SetActivePanel (gameCanvas);
	}

	public void SetActiveHealButton(bool state) {
		healButton.SetActive (state);
	}


	void OnFinishAddingGold (object sender, IntValue e) {
		goldCountText.text = e.val + "\n" + Localization.GetTip ("GOLD");
	}

	void SetInactiveCookButton (CookingPot pot) {
		cookingButton.SetActive(false);
	}

	void SetActiveCookButton(CookingPot pot) {
		cookingButton.SetActive(true);
	}

	public void LockAttack (bool state) {
		// Passing true shows the placing controls and hides the normal ones; false does the
		// reverse.
		placing.SetActive (state);
		controls.SetActive (!state);
	}

	public void SetActiveTab (GameObject tab){
		foreach (var item in PlayerTabs) {
			// Only the passed tab stays active and sets the header text. A tab that is not in
			// PlayerTabs hides them all and leaves the header unchanged.
			item.SetActive (item == tab);
			if (item == tab) {
				tabName.text = Localization.GetTabName (item.name);
			}
		}
	}

	public void SetActivePanel (GameObject tab) {
		// Listeners are notified before the panels switch.
		EventManager.Instance.OnSetActiveInterfacePanel (tab);
		foreach (var item in Panels) {
			item.SetActive(item == tab);
			// Cameras are off only while Panels[2] is shown, so Panels needs at least three
			// entries. The call repeats for each panel with the same argument.
			SettingsController.Instance.SetCamerasEnable (tab != Panels [2]);
		}
	}

	public void SetActivePanel (int num) {
		SetActivePanel (Panels[num]);
	}

	void UpdateInterfaceEat(object sender, FloatValue fillValue) {
		eatImage.fillAmount = fillValue.val;
	}

	void UpdateInterfaceHealth(object sender, FloatValue fillValue) {
		hpImage.fillAmount = fillValue.val;
	}

	void UpdateInterfaceTemperature(object sender, FloatValue fillValue) {
		temperatureImage.fillAmount = fillValue.val;
	}

	void UpdateInterfaceWater(object sender, FloatValue fillValue) {
		waterImage.fillAmount = fillValue.val;
	}

	void UpdateInterfaceTime(float rotation) {
		// The 180 degree offset turns the incoming rotation half a turn before it is applied to
		// the pointer.
		timePointer.rotation = Quaternion.Euler (0, 0, rotation + 180);
    }
}
