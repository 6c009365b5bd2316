/*
 * Each time it is enabled, picks a random angle from zero to maxAngles on each axis, then combines
 * it with the fixed multiAngle rotation.
 */
using UnityEngine;
[ExecuteInEditMode]
public class RandomizeRotation : MonoBehaviour {
    [SerializeField]
    private Vector3 maxAngles;
    [SerializeField]
    private Vector3 multiAngle;


    void OnEnable()
    {
        transform.rotation = Quaternion.Euler(Random.Range(0, maxAngles.x), Random.Range(0, maxAngles.y), Random.Range(0, maxAngles.z)) * Quaternion.Euler(multiAngle.x, multiAngle.y, multiAngle.z);
    }
}
