/*
 * A rock that takes damage, loses HP until it is destroyed, and spawns pooled drop prefabs
 * periodically as damage builds up.
 */
using UnityEngine;
using GameItems;
public class Rock : EnviromentObject {
    public GameObject[] periodTrefabs;
    public int dropPeriod;
    public int summaryDMG;


    public override float GetDamage(int damage, GameItems.DamageType damageType, RaycastHit hit, Transform transf)
    {

        if(damageType != objectType)
        {
            // Integer division, so 10 damage of another type becomes 3.
            damage /=3;
        }
        // Once the running total exceeds dropPeriod, a hit spawns a drop and subtracts one period
        // instead of adding its damage. With period 20 and total 25, one drop leaves 5.
        if (summaryDMG> dropPeriod)
        {
            PeriodDrop(hit);
            summaryDMG -= dropPeriod;
        }
        else
        {
            summaryDMG += damage;
        }

        if (isHitAble)
        {
            HP -= damage;
            if (HP <= 0)
            {
                Destroy();
            }
        }
        // Casting before dividing gives a fractional remaining-health ratio.
        return (float)HP / maxHp;
    }

    public void PeriodDrop( RaycastHit hit)
    {
        if (periodTrefabs == null || periodTrefabs.Length == 0)
        {
            Debug.LogError("dropPrefabs == null");
            return;
        }

         // Moves the spawn point 0.2 units from the hit toward the main camera.
         SmartPool.Instance.Spawn(periodTrefabs[Random.Range(0, periodTrefabs.Length)], hit.point - Camera.main.transform.forward * 0.2f, Quaternion.identity);
    }
    public void PeriodDrop(Vector3 possition, float randomSphereMultiplyer)
    {
        if (periodTrefabs.Length>0)
        {
            // Scatters the drop randomly within a sphere of the given radius.
            SmartPool.Instance.Spawn(periodTrefabs[Random.Range(0, periodTrefabs.Length)], possition + Random.insideUnitSphere * randomSphereMultiplyer, Quaternion.identity);
        }
    }

    public override bool Destroy()
    {
        Destroy(gameObject);
        return true;
    }

}
