/*
 * Tracks the player's survival stats. The StatsTick coroutine runs once per second: it caps the
 * levels, drains food and water, and adjusts warmth for swimming, outdoor rain, night and nearby
 * lit fires. Each need at zero costs 1 health per tick, and the game ends when health reaches
 * zero. The class also relays start and per-frame calls to subscribers through static events. It
 * tracks fire places by trigger enter and exit, applies eaten food, and keeps gold in PlayerPrefs
 * and cloud storage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameEvents;

public class PlayerStats : EnviromentObject
{
	/// <summary>
	/// Set in Awake.
	/// </summary>
	public static PlayerStats instance;

	[Header ("Player Stats")]
	public static float maxHealth = 600;
	public static float maxEat = 1500;
	/// <summary>
	/// Three day lengths from SunController minus maxHealth; water_Level starts at half of this.
	/// </summary>
	public static float maxWater = SunController.dayLong * 3f - maxHealth;
	public static float maxWarmLevel = 1800;
	public static float maxStamina = 300;
	public float water_Level = ((SunController.dayLong * 3f) - maxHealth) / 2;
	public float stamina_Level = 150;
	public float health_Level = 600;
	public float eat_Level = 800;
	public float warm_Level = 900;
	//фонарики вокруг для сохранения тепла
	public static string firePlaceTag = "FirePlace";
	public static string playerTag = "Player";
	readonly string[] _coldMsgs = new string[]{"I feel so cold!"};
	readonly string[] _hotMsgs = new string[]{"It's so hot!"};
	readonly string[] _eatMsgs = new string[]{ "Im so hungry" };
	readonly string[] _waterMsgs = new string[]{ "I need some water" };

	[Header ("Player Gold")]
	protected byte[] byteGoldValue;

	protected string goldKey = "GOLD";

	/// <summary>
	/// Fire places whose trigger the player is inside; _isFireNear is true if one of them was lit
	/// at the last enter or exit.
	/// </summary>
	List<GameFire> nearFire = new List<GameFire>();
	bool _isFireNear;
	bool _isSwiming;
	IEnumerator damageIndicator;
	IEnumerator _stats;


	public int goldValue
	{
		get
		{
			if (byteGoldValue == null)
			{
				byteGoldValue = System.BitConverter.GetBytes(0);
			}
			return System.BitConverter.ToInt32(byteGoldValue, 0);
		}
		set
		{
			byteGoldValue = System.BitConverter.GetBytes(value);
		}
	}

	public static void PlayerStart()
	{
		// With no subscriber, an error is logged instead of calling the handler.
		if (playerStartHandler == null)
		{
			Debug.LogError("playerStart == null");
			return;
		}
		playerStartHandler();
	}

	public static void PlayerUpdate()
	{
		if (playerUpdateHandler == null)
		{
			Debug.LogError("playerUpdate == null");
			return;
		}
		playerUpdateHandler();
	}

	void Update()
	{
		// Relays every frame to playerUpdate subscribers, such as PlayerAttack's held-button
		// attacks.
		PlayerUpdate();
	}

	void Awake()
	{
		instance = this;
		// Created here so IndicateDamage has a coroutine to stop before its first start.
		damageIndicator = indicateDamage();
	}

	IEnumerator Start()
	{
		// Waits one frame so subscribers added during the first frame are in place before
		// playerStart fires.
		yield return null;
		PlayerStart();
		StartStatsTick();
		if (PlayerPrefs.HasKey(goldKey))
		{
			// Saved gold is added to the current value, and AddGold then saves the total again.
			AddGold(PlayerPrefs.GetInt(goldKey));
		}
	}

	public void StartStatsTick()
	{
		// A second call does not start a second tick.
		if (_stats != null)
			return;
		_stats = StatsTick();
		StartCoroutine(_stats);
	}

	public void StopStatsTick()
	{
		if (_stats == null)
			return;
		StopCoroutine(_stats);
		_stats = null;
	}

	public void LoadWaterValue(int waterLevel)
	{
		water_Level = waterLevel;
	}

	public override void OnEnable()
	{ 
		GameEvents.EventManager.Instance.onEat += Eating;
		GameEvents.EventManager.Instance.addGold += AddGold;
		UserControl.onSetSwim += SetSwim;
	}

	void OnDisable()
	{
		UserControl.onSetSwim -= SetSwim;
		GameEvents.EventManager.Instance.onEat -= Eating;
		GameEvents.EventManager.Instance.addGold -= AddGold;
	}

	void SetSwim(bool state)
	{
		_isSwiming = state;
	}

	void Eating(int id)
	{
		GameItems.ItemData item = DataService.GetItemData(id);
		// Food scores are added without limits here; StatsTick caps eat, water and health on its
		// next pass.
		eat_Level += item.eatScores;
		health_Level += item.healthScores;
		water_Level += item.waterScores;
		InventoryDB.inventoryDB.RemoveItem(id, 1);
	}

	public void AddGold(int val)
	{
		// Each change saves the total to PlayerPrefs, announces it, logs it to analytics and
		// stores it in the cloud.
		goldValue += val;
		PlayerPrefs.SetInt(goldKey, goldValue);
		GameEvents.EventManager.Instance.OnFinishAddingGold(goldValue);
		MySingleton.Instance.googleAnalytics.LogEvent("Cloud Gold Total", goldValue.ToString(), "GoldValue", 1);
		CloudServicesManager.Instance.SetInteger(goldKey, goldValue);
	}

	public void SetDefaultStats()
	{
		goldValue = 0;
		health_Level = maxHealth;
		warm_Level = maxWarmLevel / 2;
		eat_Level = maxEat;
		water_Level = maxWater / 2;
		UpdateBars();
	}

	public void HealUp()
	{
		// Adds 300 with the default maximum; anything above maxHealth is cut on the next tick.
		health_Level += (maxHealth / 2);
	}

	void OnTriggerEnter(Collider collider)
	{
		if (!collider.CompareTag(firePlaceTag))
			return;
		GameFire fp = collider.GetComponent<GameFire>();
		if (!fp)
		{
			fp = collider.GetComponentInParent<GameFire>();
		}
		nearFire.Add(fp);
		if (!_isFireNear)
		{
			// Entering a fire place can only turn _isFireNear on, and its lit state is read only
			// at that moment.
			_isFireNear = fp.IsFire();
		}
		fp.SetIndicatorActive(true);
	}

	void OnTriggerExit(Collider collider)
	{
		if (!collider.CompareTag(firePlaceTag))
			return;
		GameFire fp = collider.GetComponent<GameFire>();
		if (!fp)
		{
			fp = collider.GetComponentInParent<GameFire>();
		}
		fp.SetIndicatorActive(false);
		nearFire.Remove(fp);
		// Recomputed from the remaining fires: true if any of them is lit.
		_isFireNear = false;

		foreach (GameFire f in nearFire)
		{
			if (!_isFireNear)
			{
				_isFireNear = f.IsFire();
			}
			if (f.IsFire())
				break;
		}
	}

	public IEnumerator  StatsTick()
	{
		while (true)
		{
			health_Level = health_Level > maxHealth ? maxHealth : health_Level;
			// Eat and water are clamped to 0..max before the drain, so a level at 0 becomes -1 and
			// causes damage below.
			eat_Level = eat_Level > maxEat ? maxEat : eat_Level < 0? 0: eat_Level;	
			water_Level = water_Level > maxWater ? maxWater : water_Level < 0 ? 0 : water_Level;

			eat_Level--;
			water_Level--;

			if (_isSwiming)
			{
				warm_Level -= 2;
			}

			if (!MySingleton.Instance.isPlayerInside)
			{
				if (RainScript.instance.isRain)
				{
					warm_Level -= 2;
				}
			}

			// Net warmth per tick is +1 by day or -1 at night, minus 2 when swimming and 2 more in
			// rain outdoors. A lit fire adds 5 only below 1350, which is 75% of 1800; swimming at
			// night near a fire below that gives -1 - 2 + 5 = +2.
			warm_Level += !SunController.isNight() ? 1 : -1;
			warm_Level = warm_Level > maxWarmLevel ? maxWarmLevel : warm_Level;
			if (_isFireNear && warm_Level < maxWarmLevel - maxWarmLevel * 0.25f)
			{
				warm_Level += 5;
			}

			// With food, water and warmth all at zero, health falls by 3 per second.
			if (eat_Level <= 0)
			{
				GameEvents.EventManager.Instance.SetTip(_eatMsgs[0]);
				GetDamage(1);
			}
			if (water_Level <= 0)
			{
				GameEvents.EventManager.Instance.SetTip(_waterMsgs[0]);
				GetDamage(1);
			}

			if (warm_Level <= 0)
			{
				warm_Level = 0;
				GameEvents.EventManager.Instance.SetTip(_coldMsgs[0]);
				GetDamage(1);
			}

			UpdateBars();
			// The heal button shows at or below 20% health, 120 of 600.
			InterfaceController.Instance.SetActiveHealButton(health_Level <= maxHealth * 0.2f);
			if(health_Level <= 0 && !MySingleton.isTest)
				SaveController.instance.GameOver();
			yield return new WaitForSeconds(1);
		}
	}

	public void IndicateDamage()
	{
		StopCoroutine(damageIndicator);
		damageIndicator = indicateDamage();
		StartCoroutine(damageIndicator);
	}
	static EmptyHandler playerStartHandler, playerUpdateHandler;

	public static event GameEvents.EmptyHandler playerStart
	{
		add
		{
			playerStartHandler += value;
		}
		remove
		{
			playerStartHandler -= value;
		}
	}
	public static event GameEvents.EmptyHandler playerUpdate
	{
		add
		{
			playerUpdateHandler += value;
		}
		remove
		{
			playerUpdateHandler -= value;
		}
	}

	/// <summary>
	/// Fades the damage indicator from red back to white over about one second of frame time.
	/// </summary>
	public IEnumerator indicateDamage()
	{
		for (float i = 0; i < 1; i += Time.deltaTime)
		{
			yield return null;
			InterfaceController.Instance.damageIndicator.color = Color.Lerp(Color.red, Color.white, i);
		}
	}

	public override float GetDamage(int damage)
	{
		// Only positive damage flashes the indicator. Negative damage heals up to maxHealth. The
		// return value is the health fraction, so 450 of 600 gives 0.75.
		if (damage > 0)
		{
			IndicateDamage();
		}
		health_Level -= damage;
		if (health_Level > maxHealth)
			health_Level = maxHealth;
		GameEvents.EventManager.Instance.UpdateInterfaceHealth(health_Level / maxHealth);
		return health_Level / maxHealth;
	}

	void UpdateBars()
	{
		// Each bar receives its level divided by its maximum.
		GameEvents.EventManager.Instance.UpdateInterfaceEat(eat_Level / maxEat);
		GameEvents.EventManager.Instance.UpdateInterfaceHealth(health_Level / maxHealth);
		GameEvents.EventManager.Instance.UpdateInterfaceTemperature(warm_Level / maxWarmLevel);
		GameEvents.EventManager.Instance.UpdateInterfaceWater(water_Level / maxWater);
	}
}
