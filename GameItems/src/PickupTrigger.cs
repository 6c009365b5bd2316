/*
 * Shows pickup icons for Interactable components on colliders inside this trigger. Entry raises
 * the static pickupTriggerEnter event and exit hides the icons again. instance points at whichever
 * copy woke last.
 */
using UnityEngine;
using GameItems;
using GameEvents;

public class PickupTrigger : MonoBehaviour {

    public static float interactRange = 3.0f;

    public static PickupTrigger instance;

    public static event EmptyHandler pickupTriggerEnter;

    public void PickupTriggerEnter()
    {
        if (pickupTriggerEnter != null)
            pickupTriggerEnter();
    }
    void Awake()
    {
        instance = this;
    }

	void OnTriggerEnter(Collider _collider)
	{
		// Interactables on the collider's object and its parents are searched. Each one with
		// canInteract set spawns its icon, and the event fires after the loop even when no icon
		// was shown.
		Interactable[] interactables = _collider.GetComponentsInParent<Interactable>() ?? _collider.GetComponents<Interactable>();
        if (interactables == null) return;

        foreach (Interactable interactable in interactables)
        {
            if (!interactable.canInteract) continue;

            interactable.SpawnIcon();
        }
        PickupTriggerEnter();
	}
	
	void OnTriggerExit(Collider _collider)
	{
		// Exit searches the parents as entry does, so an icon shown through a parent component is
		// hidden here too.
		Interactable[] interactables = _collider.GetComponentsInParent<Interactable>();
        if (interactables == null) return;

        foreach (Interactable interactable in interactables)
        {
            if (interactable.canInteract)
            	interactable.DespawnIcon();
        }
	}
	
}
