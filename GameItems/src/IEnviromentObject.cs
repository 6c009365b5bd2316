/*
 * Contract for scene objects that take damage, with optional hit and sender details, and can be
 * destroyed.
 */
using UnityEngine;
using GameItems;

internal interface IEnviromentObject {

	bool Destroy();

	float GetDamage (int damage, DamageType damageType, RaycastHit hit, Transform sender);

	float GetDamage (int damage, DamageType damageType, Transform sender);

	float GetDamage (int damage);
}
