using UnityEngine;

[RequireComponent(typeof (Rigidbody))]
[RequireComponent(typeof (CapsuleCollider))]
public class ThirdPersonCharacter : MonoBehaviour
{
    [SerializeField] float m_MovingTurnSpeed = 360;
    [SerializeField] float m_StationaryTurnSpeed = 180;
    [SerializeField] float m_JumpPower = 12f;
    [Range(1f, 4f)][SerializeField] float m_GravityMultiplier = 2f;
    [SerializeField] float m_RunCycleLegOffset = 0.2f; //specific to the character in sample assets, will need to be modified to work with others
    [SerializeField] public float m_MoveSpeedMultiplier = 1f;
    [SerializeField] float m_AnimSpeedMultiplier = 1f;
    [SerializeField] float m_GroundCheckDistance = 0.1f;
    [SerializeField] float m_stepOffset = 0.2f;

    Rigidbody m_Rigidbody;
    bool m_IsGrounded;
    float m_OrigGroundCheckDistance;
    const float k_Half = 0.5f;
    float m_TurnAmount;
    float m_ForwardAmount;
    Vector3 m_GroundNormal;
    [SerializeField] public Animator m_Animator { get; private set; }
    float m_CapsuleHeight;
    Vector3 m_CapsuleCenter;
    CapsuleCollider m_Capsule;
    bool m_Crouching;
    bool m_IsSwim;
    /// <summary>
    /// While false, CheckGroundStatus is skipped so the take-off frames are not immediately snapped
    /// back to the ground.
    /// </summary>
    bool isCheck = true;

    private int oldLeg;
    private int newLeg;
    public AudioSource _audioSource;
    public AudioClip[] leftRightSound;

    void Start()
    {
        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Capsule = GetComponent<CapsuleCollider>();
        m_CapsuleHeight = m_Capsule.height;
        m_CapsuleCenter = m_Capsule.center;

        m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        m_OrigGroundCheckDistance = m_GroundCheckDistance;
    }

    public void Move(Vector3 move, bool crouch, bool jump, bool swim)
    {

        m_IsSwim = swim;
        // convert the world relative moveInput vector into a local-relative
        // turn amount and forward amount required to head in the desired
        // direction.
        move = transform.InverseTransformDirection(move);
        // Ground status must be refreshed before the grounded/airborne branch and before root
        // motion is read.
        CheckGroundStatus();
        m_TurnAmount = move.x;
        m_ForwardAmount = move.z;

        ApplyExtraTurnRotation();

        // control and velocity handling is different when grounded and airborne:
        if (m_IsGrounded)
        {
            HandleGroundedMovement(crouch, jump);
        }
        else
        {
            HandleAirborneMovement();
        }

        ScaleCapsuleForCrouching(crouch);
        PreventStandingInLowHeadroom();

        UpdateAnimator(move);
    }

    void ScaleCapsuleForCrouching(bool crouch)
    {
        if (m_IsGrounded && crouch)
        {
            if (m_Crouching) return;
            // Halving is done once per crouch; the m_Crouching guard stops it shrinking again
            // every frame.
            m_Capsule.height = m_Capsule.height / 2f;
            m_Capsule.center = m_Capsule.center / 2f;
            m_Crouching = true;
        }
        else
        {
            // Before standing, a sphere cast up to the full standing height checks headroom; if
            // blocked the character stays crouched.
            Ray crouchRay = new Ray(m_Rigidbody.position + Vector3.up * m_Capsule.radius * k_Half, Vector3.up);
            float crouchRayLength = m_CapsuleHeight - m_Capsule.radius * k_Half;
            if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
            {
                m_Crouching = true;
                return;
            }
            // Standing capsule is shortened by m_stepOffset and raised by it, so its bottom sits
            // above small steps that the step raycast handles.
            m_Capsule.height = m_CapsuleHeight - m_stepOffset;
            m_Capsule.center = m_CapsuleCenter + Vector3.up * m_stepOffset;
            m_Crouching = false;
        }
    }

    void PreventStandingInLowHeadroom()
    {
        // prevent standing up in crouch-only zones
        if (!m_Crouching)
        {
            Ray crouchRay = new Ray(m_Rigidbody.position + Vector3.up * m_Capsule.radius * k_Half, Vector3.up);
            float crouchRayLength = m_CapsuleHeight - m_Capsule.radius * k_Half;
            if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
            {
                m_Crouching = true;
            }
        }
    }

    void UpdateAnimator(Vector3 move)
    {
        // update the animator parameters

        m_Animator.SetFloat("Forward", m_ForwardAmount, 0.1f, Time.deltaTime);
        m_Animator.SetFloat("Turn", m_TurnAmount, 0.1f, Time.deltaTime);
        m_Animator.SetBool("Crouch", m_Crouching);
        m_Animator.SetBool("OnGround", m_IsGrounded);
        if (!m_IsGrounded)
        {
            m_Animator.SetFloat("Jump", m_Rigidbody.velocity.y);
        }

        m_Animator.SetBool("Swim", m_IsSwim);


        // calculate which leg is behind, so as to leave that leg trailing in the jump animation
        // (This code is reliant on the specific run cycle offset in our animations,
        // and assumes one leg passes the other at the normalized clip times of 0.0 and 0.5)
        float runCycle =
            Mathf.Repeat(
                m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime + m_RunCycleLegOffset, 1);
        // Positive when the first half of the cycle, negative otherwise, scaled by forward amount;
        // the sign also chooses the footstep clip.
        float jumpLeg = (runCycle < k_Half ? 1 : -1) * m_ForwardAmount;
        playStepSound(jumpLeg);
        if (m_IsGrounded)
        {
            m_Animator.SetFloat("JumpLeg", jumpLeg);
        }

        // the anim speed multiplier allows the overall speed of walking/running to be tweaked in the inspector,
        // which affects the movement speed because of the root motion.
        if (m_IsGrounded && move.magnitude > 0)
        {
            m_Animator.speed = m_AnimSpeedMultiplier;
        }
        else
        {
            // but we don't want to use that while airborne
            m_Animator.speed = 1;
        }
    }

    public void playStepSound(float jumpLeg)
    {
        if (m_IsSwim == false)
        {
            // Negative jumpLeg gives index 1, otherwise 0; a sound plays only when the leg
            // changes, once per half cycle. leftRightSound needs two clips.
            if(jumpLeg < 0)
            {
                newLeg = 1;
            }
            else 
            {
                newLeg = 0;
            }
            if (newLeg != oldLeg)
            {
                oldLeg = newLeg;
                _audioSource.PlayOneShot(leftRightSound[newLeg], MySingleton.Instance.masterVolume);
            }
        }
    }

    void HandleAirborneMovement()
    {
        // apply extra gravity from multiplier:
        Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
        m_Rigidbody.AddForce (extraGravityForce);

        // While rising the ground probe is tiny, so the character is not caught by the ground it
        // just left.
        m_GroundCheckDistance = m_Rigidbody.velocity.y < 0 ? m_OrigGroundCheckDistance : 0.01f;
    }

    void HandleGroundedMovement(bool crouch, bool jump)
    {
        // check whether conditions are right to allow a jump:
        if (jump && !crouch)
        {
            // Jumps only from the "Grounded" animator state, blocking repeat jumps during landing
            // or air states.
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
            {
                m_Rigidbody.AddForce(Vector3.up * m_JumpPower, ForceMode.VelocityChange);
                m_IsGrounded = false;
                m_Animator.applyRootMotion = false;
                m_GroundCheckDistance = 0.1f;
                isCheck = false;
                // Re-enables ground checks 0.2 s later by method name; renaming GroundOff breaks
                // this silently.
                Invoke("GroundOff", 0.2f);
            }
        }
    }

    void GroundOff()
    {
        isCheck = true;
    }

    void ApplyExtraTurnRotation()
    {
        // help the character turn faster (this is in addition to root rotation in the animation)
        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
        transform.Rotate(0, m_TurnAmount*turnSpeed*Time.deltaTime, 0);
    }

    public void OnAnimatorMove()
    {
        // we implement this function to override the default root motion.
        // this allows us to modify the positional speed before it's applied.
        if (m_IsGrounded && Time.deltaTime > 0)
        {
            // Root motion distance is turned back into a velocity so physics moves the body;
            // vertical speed is kept from the rigidbody.
            Vector3 v = (m_Animator.deltaPosition *m_MoveSpeedMultiplier) / Time.deltaTime;

            // we preserve the existing y part of the current velocity.
            v.y = m_Rigidbody.velocity.y;
            m_Rigidbody.velocity = v;
        }
    }


    void CheckGroundStatus()
    {
        if (!isCheck)
        {
            return;
        }
        m_IsGrounded = false;
        m_GroundNormal = Vector3.up;
        m_Animator.applyRootMotion = false;
        // Cast starts 0.1 above the feet; the first non-trigger hit other than our own capsule
        // counts as ground and turns root motion on.
        RaycastHit[] groundHits = Physics.SphereCastAll(transform.position + Vector3.up * 0.1f, m_Capsule.radius, Vector3.down, m_GroundCheckDistance);
        foreach(RaycastHit hit in groundHits)
        {
            if (hit.collider.isTrigger == false && hit.collider != m_Capsule)
            {
                m_GroundNormal = hit.normal;
                m_IsGrounded = true;
                m_Animator.applyRootMotion = true;
                break;
            }
        }
        // Casts down from step height + 0.4 and snaps onto the last non-trigger hit in array
        // order, zeroing vertical speed; this lifts the character onto steps.
        RaycastHit[] stepHits = Physics.RaycastAll(transform.position + Vector3.up * m_stepOffset + Vector3.up * 0.4f, Vector3.down, m_stepOffset + 0.4f);
        for (int j = stepHits.Length - 1; j >= 0; j--)
        {
            if (stepHits[j].collider.isTrigger == false)
            {
                transform.position = stepHits[j].point;
                m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, 0, m_Rigidbody.velocity.z);
                break;
            }
        }

    }
}
