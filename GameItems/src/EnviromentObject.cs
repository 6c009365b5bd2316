/*
 * Damageable pooled scene object: each GetDamage overload subtracts from HP while the object is
 * hittable, and the first hit that brings HP to zero or below clears isHitAble and despawns it
 * through SmartPool, so later hits change nothing. Every overload returns the remaining HP as a
 * fraction of maxHp.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using GameItems;

public class EnviromentObject : MonoBehaviour, IEnviromentObject
{
    public DamageType objectType;
    public int HP = 50;
    public int maxHp = 50;
    public bool isHitAble = true;

    /// <summary>
    /// Pooled objects are reused, so HP is refilled from maxHp and hits are taken again on every
    /// respawn, not only on first creation.
    /// </summary>
    public virtual void OnEnable()
    {
        HP = maxHp;
        isHitAble = true;
    }

    public virtual float GetDamage(int damage, DamageType damageType, RaycastHit hit, Transform sender)
    {
        // Mismatched damage is halved with integer division: with HP 50 and maxHp 50, 25 damage of
        // another type becomes 12, leaving HP 38 and returning 0.76.
        if (damageType != DamageType.Null && damageType != objectType)
            damage = damage / 2;

        Debug.Log(objectType.ToString() + " got " + damage + " dmg    ");

        if (isHitAble)
        {
            HP -= damage;

            if (HP <= 0)
            {
                isHitAble = false;

                Destroy();
            }
        }

        return ((float)HP / maxHp);
    }

    public virtual float GetDamage(int damage, DamageType damageType, Transform sender)
    {
        Debug.Log(objectType.ToString() + " got " + damage + " dmg    ");

        // Unlike the raycast overload, a Null damage type is halved here too, and the log shows
        // the damage before halving.
        if (damageType != objectType)
            damage = damage / 2;

        if (isHitAble)
        {
            HP -= damage;

            if (HP <= 0)
            {
                isHitAble = false;

                Destroy();
            }
        }

        return ((float)HP / maxHp);
    }

    public virtual float GetDamage(int damage)
    {
        if (isHitAble)
        {
            HP -= damage;

            if (HP <= 0)
            {
                isHitAble = false;

                Destroy();
            }
        }

        return ((float)HP / maxHp);
    }

    public virtual bool Destroy()
    {
        SmartPool.Instance.Despawn(gameObject);
        return false;
    }
}
