/*
 * Drives a first-person player with a CharacterController from virtual touch axes: the X look axis
 * turns the body, the Y axis pitches the main camera within limits, and the move axes become a
 * velocity in the body's frame. Each Update first handles ground transitions, then, unless locked,
 * applies look, jump or gravity and moves. A step cycle advanced by speed plays alternating
 * footsteps, and jump, landing and footstep sounds share one AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof (CharacterController))]
[RequireComponent(typeof (AudioSource))]

public class ModifyFirstPersonController : MonoBehaviour
{

	[SerializeField]
	private bool _isWalking;		

	[SerializeField]
	private float walkSpeed;	// Скорость при ходьбе
	[SerializeField]
	private float runSpeed;		// Скорость при беге
	[SerializeField, Range(0f, 1f)]
	private float runstepLenghten;
	[SerializeField]
	private float jumpSpeed;		// Скорость прыжка
	[SerializeField]
	private float stickToGroundForce;
	[SerializeField]
	private float _gravityMultiplier;
	[SerializeField]
	private float _stepInterval;
	[SerializeField]
	private AudioClip[] _footstepSounds;
	[SerializeField]
	private AudioClip _jumpSound;
	[SerializeField]
	private AudioClip _landSound; 

	private Camera firstPersonCamera;

	private Vector3 _moveDir = Vector3.zero;	 

	private bool _jump;
	private float _yRotation;
	private Vector2 _input;
	private CharacterController _characterController;
	private bool _previouslyGrounded;
	private Vector3 _originalCameraPosition;
	private float _stepCycle;
	private float _nextStep;
	private bool _jumping;

	private Animator _animator;
 
	
	private float rotationY = 0F;
	private float rotationX = 0F;
	 
 
	
	private float forwardSpeed, sideSpeed, verticalRotation,  rotationLeftRight;
	public bool isLock = false;
	public bool testMode;
	private void PlayLandingSound()
	{
		GetComponent<AudioSource>().clip = _landSound;
		GetComponent<AudioSource>().Play();
		// Pushes the next footstep half a cycle unit past the landing.
		_nextStep = _stepCycle + .5f;
	}  
	
	public void lockControl()
	{
		isLock = !isLock;
	}

	public float minX = -360f;  
	 
	public float maxX = 360f; 
	 
	public float minY = -45f;  
	 
	public float maxY = 45f; 
	 
	public float sensX = 10f;  
	 
	public float sensY = 10f; 

	public void SetSenstitivity(float sens)
	{
		sensY = sensX = sens;
	}

	void Start()
    {
		_animator = GetComponentInChildren<Animator>();
		_characterController = GetComponent<CharacterController>();
		firstPersonCamera = Camera.main;
		_originalCameraPosition = firstPersonCamera.transform.localPosition;
		_stepCycle = 0f;
		_nextStep = _stepCycle/2f;
		_jumping = false;
    }

	public void jump()
	{
		_jump = true;
	}

    // Update is called once per frame
    void Update()
    {
		if(testMode)
		{
			walkSpeed = 20f;
			jumpSpeed = 20f;
		}

		// Walking off a ledge without jumping starts the fall with zero vertical speed.
		if (!_characterController.isGrounded && !_jumping && _previouslyGrounded)
		{
			_moveDir.y = 0f;
		}
		
		if (!_previouslyGrounded && _characterController.isGrounded)
		{
			PlayLandingSound();
			_moveDir.y = 0f;
			_jumping = false;
		}

		_previouslyGrounded = _characterController.isGrounded;
		
		// When locked, look and movement stop but the ground transitions above still run.
		if (!isLock)
		{
			// Input

			_input = new Vector2(sideSpeed  / walkSpeed, forwardSpeed / walkSpeed);


			// Move Rotation

			rotationLeftRight = CnControls.CnInputManager.GetAxis("MouseTouchX") * sensX;
		 	
			transform.Rotate(0, rotationLeftRight, 0);
		
			// Pitch is clamped between minY and maxY, -45 and 45 degrees by default.
			verticalRotation -= CnControls.CnInputManager.GetAxis("MouseTouchY") * sensX;

			verticalRotation = Mathf.Clamp(verticalRotation, minY, maxY);

			firstPersonCamera.transform.localRotation = Quaternion.Euler(verticalRotation, 0, 0);  
		
		
			if (_characterController.isGrounded)
			{
				// While grounded, vertical speed is held at the downward stick force unless a
				// pending jump replaces it with jumpSpeed.
				_moveDir.y = -stickToGroundForce;

				if (_jump)
				{			 
					_moveDir.y = jumpSpeed;
					PlayJumpSound();
					_jump = false;
					_jumping = true;
				}
			}
			else
			{
				// Only the y part of _moveDir is used below, so gravity accumulates as fall speed.
				_moveDir += Physics.gravity * _gravityMultiplier * Time.deltaTime;
			}
		
			// forwardSpeed and sideSpeed are set after _input is built, so _input holds the
			// previous frame's axes.
			forwardSpeed = CnControls.CnInputManager.GetAxis("Vertical") * walkSpeed;

			sideSpeed = CnControls.CnInputManager.GetAxis("Horizontal") * walkSpeed;


			// Built in local space and then rotated by the body; with walkSpeed 5 and the forward
			// axis at 1, a 0.02 s frame moves 0.1 units forward.
			Vector3 speed =  Vector3.right * sideSpeed + Vector3.up * _moveDir.y + Vector3.forward * forwardSpeed ;



			// Постоянные пересчёты скорости с учётом текущего поворотов камеры
			speed = transform.rotation * speed * Time.deltaTime;
		
			_characterController.Move(speed);
		
 
			ProgressStepCycle(walkSpeed);

        }

    }

	private void PlayJumpSound()
	{
		GetComponent<AudioSource>().clip = _jumpSound;
		GetComponent<AudioSource>().Play();
	}
	
	
	private void ProgressStepCycle(float speed)
	{
		Vector3 vel = _characterController.velocity;
		if (vel.sqrMagnitude > 0 && (_input.x != 0 || _input.y != 0))
		{
			// With velocity 5, speed 5 and _isWalking true the cycle grows 10 per second, so a
			// _stepInterval of 5 gives a footstep every half second; when not walking, speed is
			// scaled by runstepLenghten.
			_stepCycle += (_characterController.velocity.magnitude + (speed*(!_isWalking ? runstepLenghten : 1f)))*Time.deltaTime;
		}
		
		if (!(_stepCycle > _nextStep))
		{
			return;
		}
		
		_nextStep = _stepCycle + _stepInterval;
		
		PlayFootStepAudio();
	}
	
	
	private void PlayFootStepAudio()
	{
		// Footsteps are skipped in the air, but the next step is still scheduled.
		if (!_characterController.isGrounded)
		{
			return;
		}
		// play the footstep sound at index 1
		int n = 1;
		GetComponent<AudioSource>().clip = _footstepSounds[n];
		GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
		// swap it with the sound at index 0 so the two alternate
		_footstepSounds[n] = _footstepSounds[0];
		_footstepSounds[0] = GetComponent<AudioSource>().clip;
	}

}
