/*
 * A boat the player toggles into and out of with Use; while seated, the control script holds this
 * boat and feeds it movement through Move, which steers a CharacterController held at water height
 * zero.
 */
using UnityEngine;

using GameItems;
using Control;

public class GameBoat : InteractableBase
{
    [SerializeField] private CharacterController cc;
    [SerializeField] private Transform seatPosition;
    [SerializeField] private readonly float density = 1.03f;
    [SerializeField] private readonly float freq = 2;
    private bool state;
    private float time;
    private Vector3 translation;

    public static event GameEvents.BoolHandler OnBoatSeat
    {
        add { boatSeatHandler += value; }
        remove { boatSeatHandler -= value; }
    }


    private static GameEvents.BoolHandler boatSeatHandler;

    public override float interactTime
    {
        get { return 1f; }
    }

    public override bool canInteract
    {
        get { return true; }
    }

    public override GameObject icon { set; get; }

    public override string path { get { return IconPath.BoatIcon; } }

    public override void Use()
    {
        Seat();
    }

    /// <summary>
    /// Seating parents the player to the seat, freezes its physics and animation and enables the
    /// boat's controller; leaving reverses this and drops the player one unit above the seat.
    /// </summary>
    private void Seat()
    {
        state = !state;
        if (boatSeatHandler != null)
            boatSeatHandler.Invoke(state);
        cc.enabled = state;
        ThirdPersonUserControl.instance.transform.position = !state ? seatPosition.position + Vector3.up : seatPosition.position;
        ThirdPersonUserControl.instance.transform.SetParent(!state ? null : seatPosition);
        ThirdPersonUserControl.instance.m_Boat = !state ? null : this;
        ThirdPersonUserControl.instance.GetComponent<Rigidbody>().isKinematic = state;
        ThirdPersonUserControl.instance.m_Character.m_Animator.speed = state ? 0 : 1;
    }

    /// <summary>
    /// Input is scaled to a third and latched at most once per freq seconds; between latches the
    /// stored translation is divided by density on each call, so a push fades gradually rather than
    /// stopping.
    /// </summary>
    public void Move(Vector3 translate)
    {
        Debug.Log(" translate " + translate);
        translate /= 3f;
        if (time + freq < Time.timeSinceLevelLoad)
        {
            Debug.Log("Set Translation");
            time = Time.timeSinceLevelLoad;
            translation = translate;
        }
        Debug.Log(cc.isGrounded + " translation " + translation);
        cc.Move(translation.z * transform.forward);
        transform.Rotate(0, translation.x * 2, 0);
        // Above 0.01 the drive is cut fivefold, and any height is pulled back toward y = 0 so the
        // boat stays on the water plane.
        if (transform.position.y > 0.01)
        {
            translation /= 5f;
        }
        if (transform.position.y != 0)
        {
            cc.Move(-Vector3.up * transform.position.y);
        }
        if (translation != Vector3.zero)
        {
            translation /= density;
        }
    }
}
