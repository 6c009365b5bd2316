// Stand-in for the Unity engine: built-in components (animation, sound, camera, renderers, rigid bodies, navigation agents, canvas) with plain state and simple per-frame motion.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the parameters it is given and a current state. There is no state machine and there are
	/// no clips: every state counts as one second long, so normalizedTime grows by speed per second
	/// from the last Play.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();
		readonly Dictionary<string, int> ints = new Dictionary<string, int> ();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		[NonSerialized] string stateName = "";
		[NonSerialized] float stateTime;

		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }

		/// <summary>
		/// Root motion of the last frame. Without clips nothing produces it, so it stays zero unless
		/// the host sets it or gives rootMotionSpeed.
		/// </summary>
		public Vector3 deltaPosition { get; set; }

		/// <summary>
		/// Set by the host: the speed (units a second along the object's forward) of a placeholder
		/// walk clip blended by the float "Forward"; while applyRootMotion is on it gives deltaPosition.
		/// </summary>
		public float rootMotionSpeed;

		public void SetFloat (string name, float value) { floats [name] = value; }

		/// <summary>
		/// Moves the stored value toward the given one: all the way when dampTime is 0, otherwise by
		/// the share deltaTime / dampTime of the gap.
		/// </summary>
		public void SetFloat (string name, float value, float dampTime, float deltaTime)
		{
			float current = GetFloat (name);
			float t = dampTime > 0f ? Mathf.Clamp01 (deltaTime / dampTime) : 1f;
			floats [name] = current + (value - current) * t;
		}

		public float GetFloat (string name)
		{
			float value;
			return floats.TryGetValue (name, out value) ? value : 0f;
		}

		public void SetInteger (string name, int value) { ints [name] = value; }

		public void SetBool (string name, bool value) { bools [name] = value; }

		public bool GetBool (string name)
		{
			bool value;
			return bools.TryGetValue (name, out value) && value;
		}

		/// <summary>Enters the named state from its start.</summary>
		public void Play (string stateName)
		{
			this.stateName = stateName;
			stateTime = 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo (stateName, stateTime);
		}

		/// <summary>
		/// Advances the state and then hands root motion to the scripts on this object that take
		/// OnAnimatorMove, as the engine does once per frame.
		/// </summary>
		void Update ()
		{
			stateTime += Time.deltaTime * speed;
			if (rootMotionSpeed > 0f)
				deltaPosition = applyRootMotion ? transform.forward * (GetFloat ("Forward") * rootMotionSpeed * speed * Time.deltaTime) : Vector3.zero;
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour> ())
				if (script.started && script.isActiveAndEnabled)
					StandIn.Send (script, "OnAnimatorMove");
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;
		readonly float time;

		internal AnimatorStateInfo (string name, float time)
		{
			this.name = name;
			this.time = time;
		}

		public float normalizedTime { get { return time; } }

		/// <summary>Matches the state's name, alone or after its layer ("Base Layer.Grounded").</summary>
		public bool IsName (string name)
		{
			return name == this.name || name == "Base Layer." + this.name;
		}
	}

	/// <summary>
	/// Plays one clip at a time by name and stops it when its length has passed.
	/// </summary>
	public class Animation : Behaviour
	{
		List<string> names = new List<string> ();
		List<AnimationClip> clips = new List<AnimationClip> ();
		[NonSerialized] AnimationClip playing;
		[NonSerialized] float playTime;

		/// <summary>The default clip, played by Play ().</summary>
		public AnimationClip clip { get; set; }

		public bool isPlaying { get { return playing != null; } }

		public void AddClip (AnimationClip clip, string newName)
		{
			int i = names.IndexOf (newName);
			if (i >= 0) clips [i] = clip;
			else {
				names.Add (newName);
				clips.Add (clip);
			}
		}

		/// <summary>The clip added under that name, or the default clip if it has that name; else null.</summary>
		public AnimationClip GetClip (string name)
		{
			int i = names.IndexOf (name);
			if (i >= 0) return clips [i];
			if (clip != null && clip.name == name) return clip;
			return null;
		}

		public bool Play () { return Begin (clip); }

		/// <summary>False when there is no clip by that name. A clip already playing goes on without restarting.</summary>
		public bool Play (string animation) { return Begin (GetClip (animation)); }

		bool Begin (AnimationClip next)
		{
			if (next == null) return false;
			if (playing != next) {
				playing = next;
				playTime = 0f;
			}
			return true;
		}

		public bool IsPlaying (string name)
		{
			return playing != null && GetClip (name) == playing;
		}

		public void Stop ()
		{
			playing = null;
			playTime = 0f;
		}

		void Update ()
		{
			if (playing == null) return;
			playTime += Time.deltaTime;
			if (playTime >= playing.length) Stop ();
		}
	}

	/// <summary>
	/// Plays no sound: it keeps what it was told. A clip started with Play counts as playing for its
	/// length (or until Stop when looping); lastPlayed is the clip of the last Play or PlayOneShot.
	/// </summary>
	public class AudioSource : Behaviour
	{
		float _volume = 1f;
		[NonSerialized] bool playing;
		[NonSerialized] float playTime;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		[NonSerialized] public AudioClip lastPlayed;

		/// <summary>Kept between 0 and 1.</summary>
		public float volume {
			get { return _volume; }
			set { _volume = Mathf.Clamp01 (value); }
		}

		public bool isPlaying { get { return playing; } }

		public void Play ()
		{
			if (!isActiveAndEnabled || clip == null) return;
			playing = true;
			playTime = 0f;
			lastPlayed = clip;
		}

		public void Stop ()
		{
			playing = false;
			playTime = 0f;
		}

		public void PlayOneShot (AudioClip clip) { PlayOneShot (clip, 1f); }

		public void PlayOneShot (AudioClip clip, float volumeScale)
		{
			if (!isActiveAndEnabled || clip == null) return;
			lastPlayed = clip;
		}

		void Update ()
		{
			if (!playing || loop) return;
			playTime += Time.deltaTime;
			if (clip == null || playTime >= clip.length) Stop ();
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>Vertical field of view in degrees.</summary>
		public float fieldOfView { get; set; } = 60f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
		public static Camera main {
			get {
				foreach (Camera camera in FindObjectsOfType<Camera> ())
					if (camera.enabled && camera.CompareTag ("MainCamera")) return camera;
				return null;
			}
		}

		/// <summary>
		/// A ray from the camera's position through the given pixel; (0, 0) is the bottom left
		/// corner and (Screen.width, Screen.height) the top right.
		/// </summary>
		public Ray ScreenPointToRay (Vector3 position)
		{
			float tan = (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2f);
			float aspect = (float)Screen.width / Screen.height;
			float x = (2f * position.x / Screen.width - 1f) * tan * aspect;
			float y = (2f * position.y / Screen.height - 1f) * tan;
			return new Ray (transform.position, transform.rotation * new Vector3 (x, y, 1f));
		}
	}

	public class Canvas : Behaviour
	{
	}

	/// <summary>
	/// Draws nothing; it holds the material and the rendering options. Reading material gives this
	/// renderer its own copy of the shared material the first time, as the engine does.
	/// </summary>
	public class Renderer : Component
	{
		[NonSerialized] bool ownMaterial;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;

		public Material material {
			get {
				if (!ownMaterial && sharedMaterial != null) {
					sharedMaterial = new Material (sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	/// <summary>
	/// No collision solver: each FixedUpdate a body that is not kinematic gains gravity (when
	/// useGravity), loses speed to drag and moves its transform by its velocity. Frozen position
	/// axes keep no speed.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce (Vector3 force) { AddForce (force, ForceMode.Force); }

		public void AddForce (Vector3 force, ForceMode mode)
		{
			switch (mode) {
			case ForceMode.Force:
				velocity += force / mass * Time.fixedDeltaTime;
				break;
			case ForceMode.Acceleration:
				velocity += force * Time.fixedDeltaTime;
				break;
			case ForceMode.Impulse:
				velocity += force / mass;
				break;
			case ForceMode.VelocityChange:
				velocity += force;
				break;
			}
		}

		void FixedUpdate ()
		{
			if (isKinematic) return;
			float dt = Time.deltaTime;
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			v *= Mathf.Clamp01 (1f - drag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			transform.position += v * dt;
		}
	}

	/// <summary>
	/// No navigation mesh: while enabled, not stopped and given a destination, the agent goes
	/// straight toward it at speed each frame, facing where it goes.
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		[NonSerialized] Vector3 _destination;
		[NonSerialized] bool hasDestination;

		public float speed { get; set; } = 3.5f;
		public bool isStopped { get; set; }

		/// <summary>Where the agent is going; its own position while it has no destination.</summary>
		public Vector3 destination {
			get { return hasDestination ? _destination : transform.position; }
			set { SetDestination (value); }
		}

		public bool SetDestination (Vector3 target)
		{
			_destination = target;
			hasDestination = true;
			return true;
		}

		public void Stop () { isStopped = true; }
		public void Resume () { isStopped = false; }

		void Update ()
		{
			if (!hasDestination || isStopped) return;
			Vector3 from = transform.position;
			Vector3 flat = new Vector3 (_destination.x - from.x, 0f, _destination.z - from.z);
			if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation (flat, Vector3.up);
			transform.position = Vector3.MoveTowards (from, _destination, speed * Time.deltaTime);
		}
	}
}
