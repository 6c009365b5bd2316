/*
 * Sets this object's rotation every frame, in the editor as well as in play mode, based on the
 * chosen mode. LookTo turns it to face away from the target. EulerAngle and Quater both apply the
 * offset field as Euler angles.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QuaternionTest : MonoBehaviour {
    [SerializeField]
    private Vector3 offset;
    [SerializeField]
    private Quaternion quater;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private QaternionMode mode;

    private enum QaternionMode
    {
        LookTo,
        EulerAngle,
        Quater,
    }

    // Update is called once per frame
    void Update () {
    switch(mode)
    {
        case QaternionMode.EulerAngle:
            Angle();
            break;
        case QaternionMode.LookTo:
            LookTo();
            break;
        case QaternionMode.Quater:
            Quater();
            break;
    }
	
	}
    void LookTo()
    {
        // Needs a non-null target. The position difference points from the target to this object,
        // so forward faces away from it.
        transform.rotation = Quaternion.LookRotation(transform.position - target.position, Vector3.up);
    }
    void Angle()
    {
        transform.rotation = Quaternion.Euler(offset);
    }

    void Quater()
    {
        
        transform.rotation = Quaternion.Euler(offset);
    }
}
