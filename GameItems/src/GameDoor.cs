/*
 * A door toggled by Use: each toggle flips isOpen, plays a randomly chosen clip and updates the
 * collider and the animator.
 */
using UnityEngine;

using GameItems;

public class GameDoor : InteractableBase
{
    [SerializeField] private AudioClip[] closeOpenClips;
    [SerializeField]
    private AudioSource source;

    private bool isOpen;

    [SerializeField] Animator _anim;

    public override GameObject icon { set; get; }

    public override string path
    {
        get { return null; }
    }

    public override bool canInteract
    {
        get { return true; }
    }

    public override void Use()
    {
        SwapOpen();
    }

    private void SwapOpen()
    {
        isOpen = !isOpen;
        // Integer Range excludes its maximum, so any index of the clip array can be picked.
        source.PlayOneShot(closeOpenClips[Random.Range(0, closeOpenClips.Length)]);
        GetComponent<BoxCollider>().isTrigger = !isOpen;
        _anim.SetBool("isOpen", !isOpen);
    }
}
