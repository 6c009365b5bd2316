/*
 * Activates creeps whose colliders enter this sphere trigger and deactivates them when they leave,
 * finding the CreepController on the collider or one of its parents. The second argument is true
 * only during the first five seconds after the level loads.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class TriggerScript : MonoBehaviour
{
    public static string creepsTag = "Creeps";

    void OnTriggerEnter(Collider _collider)
    {
        if (_collider.CompareTag(creepsTag)) 
        {
            CreepController cr;
            // The collider itself is checked first and its parents second; with neither holding a
            // controller, nothing happens.
            if ((cr = _collider.GetComponent<CreepController>()) == null)
            {
                if ((cr = _collider.GetComponentInParent<CreepController>()) == null)
                {
                    return;
                }
            }
            cr.SetActiveCreep(true, Time.timeSinceLevelLoad < 5f);
        }
    }

    void OnTriggerExit(Collider _collider)
    {
        if (_collider.CompareTag(creepsTag))
        {
            CreepController cr;
            if ((cr = _collider.GetComponentInParent<CreepController>()) == null)
            {
                if ((cr = _collider.GetComponent<CreepController>()) == null)
                {
                    return;
                }
            }
            cr.SetActiveCreep(false, Time.timeSinceLevelLoad < 5f);
        }
    }
}
