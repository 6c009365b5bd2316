/*
 * Lets the player pick up or use objects by pressing the Pickup button over them. On press, a ray
 * from the camera through the touch point finds interactables that allow use, and one with an
 * interaction time starts a coroutine that fills a radial indicator. On release, the same point is
 * raycast again and instant objects, with interaction time zero, are used. The button handlers and
 * the coroutine share the press flag, the touch position and the coroutine handle, which keeps to
 * one timed pickup at a time.
 */
using UnityEngine;
using System.Collections;
using CnControls;
using GameItems;
using UnityEngine.UI;

public class Interface_PickUp : MonoBehaviour
{


	public static Interface_PickUp instance;
	[SerializeField]
	private Image pickupIndicator;
	IEnumerator collect;
	private float pickupTime=1;
	Interactable[] raycastedItems;
	Vector3 pos;

	private bool m_IsPressed;
	// Use this for initialization
	void Awake()
	{
		instance = this;
		SetActive(false);
	}

	void Update()
	{
		if (CnInputManager.GetButtonDown("Pickup"))
		{
			m_IsPressed = true;
			// Reads the touch that has just begun, so a finger already held elsewhere is skipped; a
			// touch must be active when the button goes down.
			pos = Input.GetTouch(0).position;
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
					pos = touch.position;
			}
			var ray = SettingsController.Instance.GetNPCamera().ScreenPointToRay(pos);
			var hits = Physics.RaycastAll(ray, PickupTrigger.interactRange);
			for (int i = 0; i < hits.Length; i++)
			{
				var interactList = hits[i].collider.GetComponentsInParent<Interactable>() ?? // Два вызова
				                     hits[i].collider.GetComponents<Interactable>();

				if (interactList == null)
					return;
				foreach (var interact in interactList)
				{
					if (!interact.canInteract)
					{
						Debug.LogWarning(interact + " VARIABLE.canInteract");
						continue;
					}

					pickupIndicator.transform.position = pos;

					// Only one timed pickup runs; while collect is set, a new press just moves the
					// indicator.
					if (collect==null && interact.interactTime > 0)
					{
						SetActive(true);
						collect = pickup(interact);
						StartCoroutine(collect);
					}
					// Stops at the first usable interactable of this hit, though later hits are
					// still examined.
					break;
				}
			}

		}
		if (CnInputManager.GetButtonUp("Pickup"))
		{
			Interactable interactable = null;
			m_IsPressed = false;

			var ray = SettingsController.Instance.GetNPCamera().ScreenPointToRay(pos);
			var hits = Physics.RaycastAll(ray, PickupTrigger.interactRange);
			for (int i = 0; i < hits.Length; i++)
			{
				if ((interactable = hits[i].collider.GetComponentInParent<Interactable>()) == null)
					continue;
				if (interactable.canInteract && interactable.interactTime==0)
					interactable.Use();
			}

		}
	}

	void OnDisable()
	{
		SetActive(false);
		collect = null;
	}

	IEnumerator pickup(Interactable raycastedItem)
	{
		bool check = false;
		SetActive(true);
		// Progress rises by frame time over interaction time, so with interactTime 2 at 60 fps it
		// reaches 1 after about 120 frames.
		for (float i = 0f; i < 1f; i += (Time.deltaTime / raycastedItem.interactTime))
		{
			// After release the fill continues only while the ray still hits something and the
			// target can still interact; otherwise the pickup is cancelled.
			if (!m_IsPressed)
			{
				foreach (var hit in Physics.RaycastAll(SettingsController.Instance.GetNPCamera().ScreenPointToRay(pos), PickupTrigger.interactRange))
				{
					raycastedItems = hit.collider.GetComponentsInParent<DB_Item>();

					if (raycastedItems != null && raycastedItem.canInteract)
					{
						check = true;
					}

				}
				if (!check)
				{
					collect = null;
					SetActive(false);
					yield break;
				}
				check = false;
			}
			pickupIndicator.fillAmount = i;
			yield return null;
		}

		raycastedItem.Use();
		SetActive(false);
		collect = null;

	}

	public void SetActive(bool state)
	{
		pickupIndicator.gameObject.SetActive(state);
	}
}
