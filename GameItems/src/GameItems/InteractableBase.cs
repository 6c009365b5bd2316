/*
 * Default interactable behaviour: nothing can be interacted with, and no icon is spawned unless a
 * subclass overrides both path and icon.
 */
using UnityEngine;

namespace GameItems
{
	public class InteractableBase : MonoBehaviour, Interactable
	{

		public virtual bool canInteract {
			get {
				return false;
			} 
		}

		public virtual UnityEngine.GameObject icon {
			get {
				return null;
			}
			set {
			}
		}

		public virtual string path {
			get {
				return null;
			}
		}

		public virtual float interactTime {
			get {
				return 0;
			}
		}

		public virtual void SpawnIcon() {
			// Returns early when there is no prefab path or an icon is already out; the base icon
			// setter discards what it is given.
			if ((path == null) || (icon != null)) {
				return;
			}
			// When the object has a BoxCollider, the icon is raised by that collider's local
			// center height.
			icon = SmartPool.Instance.Spawn(Resources.Load (path) as GameObject, transform.position 
				+ (GetComponent<BoxCollider>() == null ? Vector3.zero : GetComponent<BoxCollider>().center.y * Vector3.up)
				, Quaternion.identity);
			icon.transform.SetParent (transform);
		}

		public virtual void DespawnIcon() {
			if (icon != null) {
				SmartPool.Instance.Despawn (icon);
				icon = null;
			}
		}

		public virtual void Use () {
		}
	}
}
