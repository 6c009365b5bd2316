/*
 * Turns attack input into an action that depends on the weapon. Attack checks a cooldown timer and
 * whether an action is already running. If not, SetAction picks a coroutine by weaponType: bow
 * draw-and-release, fishing cast, torch toggle, or melee sphere cast for anything else. It then
 * runs that coroutine to its end. The attack field serves as the shared busy flag: SetAction
 * clears it afterwards unless a fishing cast is active, and in that case FinishFishing clears it.
 * Input arrives from UserControl.onAttack and, while the Attack button is held, from the per-frame
 * player update.
 */
using UnityEngine;
using GameItems;
using CnControls;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class PlayerAttack : MonoBehaviour
{
	/// <summary>
	/// Added to addDamage to give the damage of each melee hit; it is static, so all instances
	/// share it.
	/// </summary>
	static public int baseDamage = 1;
	/// <summary>
	/// Set in Awake, so it refers to the last PlayerAttack that woke.
	/// </summary>
	public static PlayerAttack instance;

	[Header ("Animation Helpers")]
	public MonoBehaviour helper;
	/// <summary>
	/// Enabled only after a cast lands on water, and disabled by FinishFishing; SetAction reads its
	/// enabled state to decide whether to keep the busy flag.
	/// </summary>
	public MonoBehaviour fishingHelper;

	public float attackRate = 0.5f;
	public float attackRange = 3f;
	public int disDurability = 2;
	[Header ("Attack  Values")]
	[SerializeField]
	float _timer;
	public DamageType damageType;
	[SerializeField]
	WeaponType _weaponType;
	public WeaponType weaponType
	{
		get
		{
			return _weaponType; 
		}
		set 
		{ 
			// Setting the weapon through this property keeps the animation helper running only
			// while a bow is equipped.
			helper.enabled = value == WeaponType.Bow; 
			_weaponType = value;
		}
	}
	public int addDamage;
	Animator _anim;
	public Animator anim
	{
		get
		{
			// Looked up from children on first access and cached; the lookup runs again for as
			// long as it finds nothing.
			return _anim ?? (_anim = GetComponentInChildren<Animator>());
		}
	}

	public Transform cameraTransform;
	[SerializeField]
	Transform arrowBox;

	[Header ("Attack Audio Controller")]
	public AudioClip[] HitTree;
	public AudioClip[] HitRock;
	public AudioClip[] BowShoot;
	public  AudioSource _audioSource;

	SimpleGameFire _fire;

	IEnumerator _burn;

	/// <summary>
	/// Coroutine of the running action; while it is non-null, Attack starts nothing new.
	/// </summary>
	IEnumerator attack = null;

	private void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		UserControl.onAttack += Attack;
		GameEvents.EventManager.Instance.onFinishFishing += FinishFishing;
		PlayerStats.playerUpdate += PlayerUpdate;
	}

	void OnDisable()
	{
		UserControl.onAttack -= Attack;
		GameEvents.EventManager.Instance.onFinishFishing -= FinishFishing;
		PlayerStats.playerUpdate -= PlayerUpdate;
	}

	void FinishFishing(bool success)
	{
		fishingHelper.enabled = false;
		// Clears the busy state that SetAction left in place after a successful cast, so Attack
		// can run again.
		attack = null;
		anim.SetFloat("Fishing", 0);
	}

	void RefreshArrows()
	{
		var count = InventoryDB.inventoryDB.GetRecord((int)AllItems.Arrows).count;
		InterfaceController.Instance.arrowText.text = count.ToString();
		InterfaceController.Instance.arrowText.color = count != 0 ? Color.green : Color.red;
	}

	IEnumerator BowAttack()
	{
		Debug.Log("BowAttack");
		// With no arrows, no durability is spent and only a tip is shown.
		if (InventoryDB.inventoryDB.GetRecord((int)AllItems.Arrows).count > 0)
		{
			EquipSystem.Instance.DisDurability(disDurability);
			anim.SetFloat("Bow", 1);
			// The new arrow is parented to arrowBox so it follows the bow while the string is
			// drawn.
			GameObject currentArrow = Instantiate(Resources.Load("Items/Arrows"), arrowBox.position, arrowBox.rotation) as GameObject;
			currentArrow.transform.SetParent(arrowBox);
			int deltaFOV = 0;
			// Zooms in one degree per step for up to 35 steps, and releasing the button ends the
			// zoom early. deltaFOV counts the steps so release restores exactly that many degrees;
			// releasing after 10 steps narrows the view by 10 and widens it by 10.
			for (int i = 0; i < 35; i++)
			{
				SettingsController.Instance.FPCamera.fieldOfView -= 1;
				deltaFOV++;
				yield return new WaitForSeconds(0.0005f);
				if (!CnInputManager.GetButton("Attack"))
					break;
			}
			// Keeps the drawn arrow in place until the button is released.
			while (CnInputManager.GetButton("Attack"))
			{
				yield return null;
			}
			// The arrow is taken from the inventory only at release, after the draw.
			InventoryDB.inventoryDB.RemoveItem(DB_Core.ItemToId(AllItems.Arrows), 1);
			currentArrow.transform.SetParent(null);
			currentArrow.transform.up = Camera.main.transform.forward;
			currentArrow.GetComponent<ArrowScript>().Launch();
			_audioSource.PlayOneShot(BowShoot[Random.Range(0, BowShoot.Length)], MySingleton.Instance.masterVolume);
			anim.SetFloat("Bow", 0);
			SettingsController.Instance.FPCamera.fieldOfView += deltaFOV;
		}
		else
		{
			GameEvents.EventManager.Instance.SetTip("Not enough arrows.");
			Debug.Log("Недостаточно стрел");
		}
	}

	IEnumerator MeleeAttack()
	{
		// The swing animation plays for 0.4 s before the hit is tested.
		anim.SetFloat("Attack", 1);
		yield return new WaitForSeconds(0.4f);
		anim.SetFloat("Attack", 0);
		RaycastHit[] hits = Physics.SphereCastAll(cameraTransform.position, 0.2f, cameraTransform.forward, attackRange);
		Debug.DrawRay(cameraTransform.position, cameraTransform.forward, Color.blue, 1);
		foreach (RaycastHit hit in hits)
		{
			// Triggers and the player's own collider never count as targets.
			if (hit.collider.isTrigger || hit.collider == GetComponent<Collider>())
				continue;
			var eo = hit.collider.GetComponentInParent<EnviromentObject>();
			if (eo == null)
			{
				eo = hit.collider.GetComponent<EnviromentObject>();
				if (eo == null)
					continue;
			}
			var fill = eo.GetDamage(baseDamage + addDamage, damageType, hit, transform);
			// Impact sounds play only when addDamage is above zero.
			if (addDamage > 0)
			{
				switch (eo.objectType)
				{
				case DamageType.Tree:
					_audioSource.PlayOneShot(HitTree[Random.Range(0, HitTree.Length)], MySingleton.Instance.masterVolume);
					break;
				case DamageType.Rock:
					_audioSource.PlayOneShot(HitRock[Random.Range(0, HitRock.Length)], MySingleton.Instance.masterVolume);
					break;
				}					
			}
			// Hitting an object whose type differs from damageType doubles the wear. With
			// disDurability 2, a matching hit costs 2 and any other hit costs 4.
			EquipSystem.Instance.DisDurability(disDurability * (eo.objectType == damageType ? 1 : 2));
			Interface_TargetInfo.instance.SetInfo(fill, eo.objectType.ToString());
			// Stops after the first valid target, so one swing damages one object.
			break;
		}
		// Short pause before SetAction clears the busy state.
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator Fishing()
	{
		if (InventoryDB.inventoryDB.GetRecord((int)AllItems.Hook).count <= 0)
		{
			GameEvents.EventManager.Instance.SetTip("Not enough hooks.");
			yield break;
		}
		EquipSystem.Instance.DisDurability(disDurability);
		anim.SetFloat("Fishing", 1);

		RaycastHit hit;
		// Casts a ray straight down from a point 2 units ahead and 2 units up; the cast succeeds
		// only if it hits a GameWater.
		if (Physics.Raycast(transform.position + transform.forward * 2 + transform.up * 2, -Vector3.up, out hit) && hit.collider.GetComponent<GameWater>())
		{
			yield return new WaitForSeconds(2);
			_audioSource.PlayOneShot(BowShoot[Random.Range(0, BowShoot.Length)], MySingleton.Instance.masterVolume);
			GameEvents.EventManager.Instance.OnStartFishing();
			fishingHelper.enabled = true;
		}
		else
		{
			// With no water, the animation is reset; fishingHelper stays disabled, so SetAction
			// clears the busy state.
			ErrorDialog.instance.SetError(ErrorDialog.ErrorType.Fishing, ErrorDialog.ActionType.onlyCansel);
			anim.SetFloat("Fishing", 0);
		}
		yield return null;
	}

	IEnumerator Torch()
	{
		// The fire comes from the currently equipped item, and each use flips its lit state.
		_fire = EquipSystem.Instance.db_item.GetComponent<SimpleGameFire>();
		_fire.SetFire(!_fire.IsFire());

		// _burn runs at most once: it starts when the torch is lit with no burn running, and stops
		// when the torch goes out.
		if (_burn == null)
		{
			if (_fire.IsFire())
			{
				_burn = Burning();
				StartCoroutine(_burn);
			}
		}
		else if (!_fire.IsFire())
		{
			StopCoroutine(_burn);
			_burn = null;
		}
		yield return null;
	}

	IEnumerator Burning()
	{
		// Drains durability by the frame time, about 1 per second, until another weapon is
		// selected; then the torch is put out.
		while(weaponType == WeaponType.Torch)
		{ 
			yield return null;
			EquipSystem.Instance.DisDurability(Time.deltaTime);
		}
		_fire.SetFire(false);
		StopCoroutine(_burn);
		_burn = null;
	}

	IEnumerator SetAction()
	{
		
		switch (weaponType)
		{
		// With no weapon, attack stays null and no completion event is sent.
		case WeaponType.Null:
			break;
		case WeaponType.Bow:
			attack = BowAttack();
			break;
		case WeaponType.Torch:
			attack = Torch();
			break;
		case WeaponType.Fishing:
			attack = Fishing();
			break;
		default:
			attack = MeleeAttack();
			break;
		}
		// Runs the chosen action to the end before the cooldown state is cleared; a cast that
		// started fishing keeps it until FinishFishing.
		yield return attack;
		if (!fishingHelper.enabled) attack = null;
		// Reports the remaining durability as a fraction of the full 300.
		if(weaponType!= WeaponType.Null)
		GameEvents.EventManager.Instance.OnAttackComplete(EquipSystem.Instance.equipedItemDurability / 300);
	}

	void PlayerUpdate()
	{
		// Holding the button repeats attacks each frame, but the cooldown in Attack limits them;
		// at attackRate 0.5, at most two start per second.
		if (CnInputManager.GetButton("Attack"))
		{
			Attack();
		}
	}

	public void Attack()
	{
		if (Time.time < _timer)
			return;
		// The timer moves ahead even when an action is still running and nothing new starts.
		_timer = Time.time + attackRate;
		if (attack == null)
		{
			StartCoroutine(SetAction());
		}
	}
}
