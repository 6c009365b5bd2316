/*
 * Turns movement, camera and jump input read through CnInputManager into motion for either a boat
 * or the ThirdPersonCharacter on the same object. Update only latches a jump press, while
 * FixedUpdate reads the axes, accumulates and clamps camera pitch, turns the body and the camera
 * axis to the same yaw, builds a move vector, hands it on and then clears the latch. Swim, run,
 * crouch and sensitivity arrive through UserControl events, which are subscribed only while the
 * component is enabled.
 */
using UnityEngine;
using CnControls;

namespace Control
{
	[RequireComponent(typeof (ThirdPersonCharacter))]
	public class ThirdPersonUserControl : MonoBehaviour
	{
        /// <summary>
        /// Set in Awake, so it refers to the last instance that woke.
        /// </summary>
        public static ThirdPersonUserControl instance;

        /// <summary>
        /// When assigned, input drives the boat instead of the character, and the move vector uses
        /// world axes.
        /// </summary>
        public GameBoat m_Boat;
        [Header("Move Axis")]
        [SerializeField]
        public string horizontalAxisMove = "Horizontal";
        [SerializeField]
        public string verticalAxisMove = "Vertical";
        [SerializeField, Header("Rotate Axis")]
        public string horizontalAxisCamera = "MouseTouchX";
        [SerializeField]
        public string verticalAxisCamera = "MouseTouchY";
        [SerializeField, Tooltip("Camera Angles")]
        Vector2 cameraMinMaxAngle = new Vector2(-45, 60);
        [SerializeField]
        float Sensetivity = 1;
        [SerializeField]
		private Transform m_CameraAxis;
        [SerializeField]
        Transform FPCamera;

        private Vector3 m_CamForward;
		private Vector3 m_Move;
		private bool m_Jump;
		[SerializeField]
		private bool crouching = false;
        [SerializeField]
        private bool swim = false;
        /// <summary>
        /// _camV carries pitch from step to step, while _camH is recomputed each step as this
        /// step's yaw change.
        /// </summary>
        private float _moveV;
        private float _moveH;
        private float _camH;
        private float _camV;

        [SerializeField]
        bool run = true;
        [SerializeField]
        bool isDebug = false;

        public ThirdPersonCharacter m_Character { get; private set; }// the character we are controlling

        private void Awake()
        {
            instance = this;
        }

        private void Start()
		{// get the third person character ( this should never be null due to require component )
			if (!m_Character)
			{
				m_Character = GetComponent<ThirdPersonCharacter>();
			}
		}

        /// <summary>
        /// Paired with OnDisable so a disabled controller ignores settings changes.
        /// </summary>
        private void OnEnable()
        {
            UserControl.onSetSwim += SetSwim;
            UserControl.onChangeSensetivity += SetSensetivity;
            UserControl.onSetRun += SetRun;
            UserControl.onSetCrouch += SetCrouch;
        }

        private void OnDisable()
        {
            UserControl.onSetSwim -= SetSwim;
            UserControl.onSetRun -= SetRun;
            UserControl.onChangeSensetivity -= SetSensetivity;
            UserControl.onSetCrouch -= SetCrouch;
        }

        public void SetSensetivity(int value)
        {
            Sensetivity = value;
        }

        public void SetSwim(bool state)
        {
            swim = state;
        }

        public void SetRun(bool state)
        {
            run = state;
            // Scales the character's root-motion speed: 1 when running, 0.5 when walking.
            m_Character.m_MoveSpeedMultiplier = state ? 1 : 0.5f;
        }

        public void SetCrouch(bool state)
        {
            crouching = state;
            // Halving and doubling are inverses, so a crouch followed by a stand restores the
            // offset, e.g. 1.6 to 0.8 and back to 1.6.
            if (crouching)
            {
                SimpleFollow.instance.deltaPosition.y /= 2;
            }
            else
            {
                SimpleFollow.instance.deltaPosition.y *= 2;
            }
        }

		private void Update()
		{
            // A press is read every frame and kept for the next physics step, which a frame may lack.
            if (m_Jump == false) m_Jump = CnInputManager.GetButtonDown("Jump");
		}

		private void FixedUpdate()
		{
            // read inputs
            _moveV = CnInputManager.GetAxis(verticalAxisMove);
            _moveH = CnInputManager.GetAxis(horizontalAxisMove);
            // Subtracted so a positive vertical axis lowers the X angle, which tilts the camera
            // up; with axis 1, sensitivity 1 and a 0.02 s fixed step the pitch drops by 0.02
            // degrees.
            _camV -= CnInputManager.GetAxis(verticalAxisCamera) * Sensetivity * Time.deltaTime;
            _camH = CnInputManager.GetAxis(horizontalAxisCamera) * Sensetivity * Time.deltaTime;

            if (isDebug)
            {
                Debug.LogWarning($"1  camHorizontal = {_camH} ; camVertical = {_camV}");
                Debug.LogWarning($"2  camHorizontal = {CnInputManager.GetAxis(horizontalAxisCamera)} ; camVertical = {CnInputManager.GetAxis(verticalAxisCamera)}");
            }

            // Clamping the stored value keeps pitch from drifting past the limits, e.g. -50
            // becomes -45.
            _camV = Mathf.Clamp(_camV, cameraMinMaxAngle.x, cameraMinMaxAngle.y);

            // The body takes only yaw, so the move vector built from its forward and right stays
            // horizontal.
            transform.rotation = Quaternion.Euler(0, m_CameraAxis.rotation.eulerAngles.y + _camH, 0);

            // Reads the camera axis yaw before overwriting it, so body and camera end the step
            // with the same yaw.
            m_CameraAxis.rotation = Quaternion.Euler(_camV, m_CameraAxis.rotation.eulerAngles.y + _camH, 0);

            // calculate move direction to pass to character
            if (m_CameraAxis != null && m_Boat == null)
            {
                // calculate camera relative direction to move:
                m_Move = _moveV * transform.forward + _moveH * transform.right;
            }
            else
            {
                // we use world-relative directions in the case of no main camera
                m_Move = _moveV * Vector3.forward + _moveH * Vector3.right;
            }

            if (m_Boat != null)
            {
                m_Boat.Move(m_Move);
            }
            else
            {
                // pass all parameters to the character control script
                m_Character.Move((run ? 1 : 0.5f) * m_Move, crouching, m_Jump, swim);
            }
            // Cleared after one physics step has received the press, so a single press causes one
            // jump.
            m_Jump = false;

		}
	}
}
