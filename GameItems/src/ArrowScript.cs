using UnityEngine;

/// <summary>
/// A shot arrow: flies along its up axis until it hits something solid, and an environment object
/// it hits takes the bow's damage.
/// </summary>
public class ArrowScript : MonoBehaviour
{
	public float speed = 30f;
	public float lifeTime = 10f;

	bool _isFlying;

	public void Launch()
	{
		_isFlying = true;
		Destroy(gameObject, lifeTime);
	}

	/// <summary>
	/// Each frame the path ahead is checked before moving, so a fast arrow cannot pass through a
	/// target between frames.
	/// </summary>
	void Update()
	{
		if (!_isFlying)
			return;

		float step = speed * Time.deltaTime;
		RaycastHit hit;
		if (CheckHit(step, out hit))
		{
			_isFlying = false;
			transform.position = hit.point;
			var eo = hit.collider.GetComponentInParent<EnviromentObject>();
			if (eo != null)
			{
				eo.GetDamage(PlayerAttack.baseDamage + PlayerAttack.instance.addDamage, PlayerAttack.instance.damageType, hit, PlayerAttack.instance.transform);
			}
			return;
		}
		transform.position += transform.up * step;
	}

	/// <summary>
	/// The nearest solid collider within the step, skipping triggers, the arrow and the player who
	/// shot it.
	/// </summary>
	bool CheckHit(float step, out RaycastHit nearest)
	{
		nearest = new RaycastHit();
		bool found = false;
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position, transform.up, step))
		{
			if (hit.collider.isTrigger)
				continue;
			if (hit.collider.GetComponentInParent<ArrowScript>() == this || hit.collider.GetComponentInParent<PlayerStats>() != null)
				continue;
			if (!found || hit.distance < nearest.distance)
			{
				nearest = hit;
				found = true;
			}
		}
		return found;
	}
}
