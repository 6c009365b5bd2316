/*
 * A Rock that takes damage, drops items and falls, running in the editor too. Damage of a
 * mismatched type is cut to a third, and accumulated damage triggers periodic drops at the trunk
 * top. At zero HP, Destroy spawns objectPrefab through SmartPool and makes it Fall; the fallen
 * copy gets a physics body and a trigger sphere at its top, and when that touches a Terrain-tagged
 * collider it is despawned and leaves drops along its height.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Tree : Rock
{
    private CapsuleCollider _capsuleCollider;
    /// <summary>
    /// The first lookup also stores the capsule height, truncated to an int, as spawnHight.
    /// </summary>
    CapsuleCollider capsuleCollider {
        get {
            if (_capsuleCollider == null)
            {
                _capsuleCollider = GetComponentInChildren<CapsuleCollider>();
                spawnHight = (int)capsuleCollider.height;
            }

            return _capsuleCollider;
        }
        set
        {
            _capsuleCollider = value;
        }
    }
    public GameObject dropPrefab;
    public GameObject objectPrefab;
    Rigidbody _rb;
    /// <summary>
    /// A Rigidbody is added rather than looked up, only when none is cached yet.
    /// </summary>
    Rigidbody rb {
        get {
            if (_rb == null)
            {
                _rb = gameObject.AddComponent<Rigidbody>();
            }
            return _rb;
        }
    }
    SphereCollider _sphereCollider;
    SphereCollider sphereCollider
    {
        get
        {
            if (_sphereCollider == null)
            {
                _sphereCollider = gameObject.AddComponent<SphereCollider>();
            }
            return _sphereCollider;
        }
    }
    int spawnHight;
    public float dropPrefabHight = 2.2f;


    public void SyncHeight()
    {

        if (_capsuleCollider == null)
        {
            _capsuleCollider = GetComponentInChildren<CapsuleCollider>();
        }
        spawnHight = (int)capsuleCollider.height;
    }

    public override float GetDamage(int damage, GameItems.DamageType damageType, RaycastHit hit,Transform sender)
    {

        if (damageType != objectType)
        {
            // Integer division, so damage 10 becomes 3.
            damage /= 3;
        }

        // Past the threshold this hit spawns a drop and lowers the sum instead of adding to it:
        // with dropPeriod 20 and a sum of 25 the sum falls to 5.
        if (summaryDMG > dropPeriod)
        {
            PeriodDrop(transform.position + transform.up * capsuleCollider.height, 1f);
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
        // Returns remaining health as a fraction, e.g. HP 30 of 100 gives 0.3.
        return (float)HP / maxHp;

    }

    void Start()
    {
        SyncHeight();
    }

    public override bool Destroy()
    {
        SmartPool.Instance.Spawn(objectPrefab, transform.position, transform.rotation).GetComponent<Tree>().Fall();
        Destroy(gameObject);
        return true;
    }

    public void Fall()
    {
        Debug.LogWarning(gameObject.isStatic);
        isHitAble = false;

        rb.useGravity = true;
        rb.isKinematic = false;
        rb.angularDrag = 10f;
        rb.mass = 20;
        // A radius-2 trigger at the trunk top detects when the tip reaches the terrain.
        sphereCollider.center = capsuleCollider.height * Vector3.up;
        sphereCollider.radius = 2f;
        sphereCollider.isTrigger = true;

    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Terrain"))
        {
            SmartPool.Instance.Despawn(gameObject);
            Drop();
        }
    }

    void Drop()
    {
        if (dropPrefab != null)
        {
            // Drops are spaced dropPrefabHight apart, starting 0.5 up: height 7 with step 2.2
            // gives drops at i = 0, 2.2, 4.4 and 6.6.
            for (float i = 0; i < capsuleCollider.height; i += dropPrefabHight)
            {
                SmartPool.Instance.Spawn(dropPrefab, transform.position + capsuleCollider.transform.up * i + capsuleCollider.transform.up * 0.5f, capsuleCollider.transform.rotation);
            }
        }
    }
}
