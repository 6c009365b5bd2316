/*
 * Drives a pooled enemy that moves with a NavMeshAgent through a small state machine. Each
 * LateUpdate refreshes the distance to the current target, then SetState picks a State,
 * SetAnimation plays a matching clip and SetAction steers the agent. A target comes from the
 * player entering or leaving the trigger sphere, or from taking damage, and a 20-second timer
 * drops it again. The coroutine handles for patrol, attack and that timer also act as flags, so
 * only one of each runs at a time. The parent CreepSpawnSpot creates the creep inactive, and
 * Destroy hands it back for a delayed respawn.
 */
using UnityEngine;
using System.Collections;
using GameItems;
using System;

[RequireComponent(typeof(AudioSource))]
public class CreepController : EnviromentObject {
	public enum State
	{
		attack,
		run,
		idle,
		death,
		walk,
		patrol
	}
	[SerializeField]
	State m_creepState;
	[SerializeField]
	float reactionDistance;
	[SerializeField]
	float attackDistance;
	[SerializeField]
	int damageScores;

	public GameObject[] dropPrafabs;

	Vector3 randomPoint;
	NavMeshAgent navAgent;

	CreepSpawnSpot spawnSpot;
	Animation animation;
	SphereCollider reactionSphere;

	float attackDistanceBonus = 1;

	[SerializeField]
	AnimationClip [] attackAnimations;

	[SerializeField]
	string randomAttackName = "attack";

	[SerializeField]
	AudioClip [] attackSounds;

	[SerializeField]
	Collider rigidCollider;

	/// <summary>
	/// Every assignment also sets the agent speed: walkSpeed while patrolling, double it otherwise.
	/// Since walkSpeed is half the agent's first speed, an agent that starts at 6 patrols at 3 and
	/// runs at 6.
	/// </summary>
	[SerializeField]
	State creepState { get {
			return m_creepState;
		} set {
			if (_navAgent == null) {
				_navAgent = GetComponent<NavMeshAgent>();
			}
			_navAgent.speed = value == State.patrol? walkSpeed: walkSpeed * 2;
			m_creepState = value;
		}
	}
	/// <summary>
	/// Lazily cached component lookups. The other wrappers follow the same pattern, and _spawnSpot
	/// only works while the creep is parented under its spot.
	/// </summary>
	NavMeshAgent _navAgent {
		get{
			if (navAgent == null) {
				navAgent = GetComponent<NavMeshAgent>();
			}
			return navAgent;
		}
		set{
			navAgent = value;
		}
	}
	CreepSpawnSpot _spawnSpot{
		get{
			if (spawnSpot == null) {
				spawnSpot = GetComponentInParent<CreepSpawnSpot>();
			}
			return spawnSpot;
		}
		set{
			spawnSpot = value;
		}
	}
	Animation _animation{
		get{
			if (animation == null) {
				animation = GetComponentInChildren<Animation>();
			}
			return animation;
		}
		set{
				animation = value;
		}
	}
	SphereCollider _reactionSphere{
		get{
			if (reactionSphere == null) {
				reactionSphere = GetComponent<SphereCollider>();
			}
			return reactionSphere;
		}
	}
	AudioSource _audioSource;
	float walkSpeed;

	/// <summary>
	/// Matches the trigger sphere to reactionDistance and picks a first roaming point 100 units
	/// out.
	/// </summary>
	void Start(){
		_audioSource = GetComponent<AudioSource>();
		SetReactionDistance(reactionDistance);
		RandomizePoint(UnityEngine.Random.Range(100,100));
	}


	public void SetReactionDistance(float value){
		reactionDistance = value;
		_reactionSphere.radius = reactionDistance;
	}

	/// <summary>
	/// Idles for the given time, then, if there is still no target, picks a point within radius 20
	/// and switches to patrol. Clearing patrol lets StartPatroling begin the next cycle.
	/// </summary>
	IEnumerator Patrol(float time){
		
		creepState = State.idle;
		yield return new WaitForSeconds (time);
		if (target == null){
			RandomizePoint(20);
			creepState = State.patrol;
		}
		patrol = null;
	}

	[SerializeField]
	Transform target;

	[SerializeField]
	EnviromentObject targetObject;
	void StartPatroling(){
		if (patrol == null) {
			// The integer Range excludes the upper bound, so the pause is 0 to 9 seconds.
			patrol = Patrol(UnityEngine.Random.Range(0,10));
			StartCoroutine (patrol);
		}
	}

	[SerializeField]
	bool isCanAttack;

	float distanceToTarget;
	RaycastHit hit;
	IEnumerator attack;
	IEnumerator forceStop;

	/// <summary>
	/// Order matters: SetState reads the fresh distance, and SetAnimation and SetAction read the
	/// state it just chose. Without a target the distance keeps its last value.
	/// </summary>
	void LateUpdate(){
		if (target != null){
			distanceToTarget = Vector3.Distance(target.transform.position,this.transform.position);
		}
		SetState();
		SetAnimation();
		SetAction();
	}

	/// <summary>
	/// Casts down from 0.2 units above the pivot and tilts the first child so its up axis follows
	/// the ground normal while keeping the heading.
	/// </summary>
	void SyncRotation(){
		//sync Y rot
		Physics.Raycast(transform.position + Vector3.up/5,Vector3.down,out hit);
		transform.GetChild(0).rotation = Quaternion.LookRotation(transform.forward,hit.normal);
	}

	public override float GetDamage (int damage, DamageType damageType, Transform sender)
	{
		// The attacker becomes the target before damage is applied, which also restarts the
		// 20-second give-up timer.
		SetTarget(sender);
		return base.GetDamage (damage, damageType, sender);
	}
	public override float GetDamage (int damage, DamageType damageType, RaycastHit hit, Transform sender)
	{
		SetTarget(sender);
		return base.GetDamage (damage, damageType, hit, sender);
	}
	void Attack(){
		if (attack == null) {
			attack = AttackForTime(1);
			StartCoroutine(attack);
		}
	}

	IEnumerator ForceStop(float delay){
		yield return new WaitForSeconds(delay);
		if (isCanAttack){
			SetTarget(null);
			forceStop = null;
		}
	}
	IEnumerator AttackForTime(float attackRate){
		yield return new WaitForSeconds(attackRate);

		// The extra unit of reach covers a target that steps back during the wind-up:
		// attackDistance 2 still hits at 2.9.
		if (distanceToTarget <= attackDistance +attackDistanceBonus) {
			if (target != null){
				if (targetObject = target.GetComponent<EnviromentObject> ())
				{
					targetObject.GetDamage (damageScores);
				}

			}
			if (attackSounds.Length > 0) {
				_audioSource.PlayOneShot(attackSounds[UnityEngine.Random.Range(0,attackSounds.Length)]);
			}

		}
		if (attackAnimations.Length > 0) {
			randomAttackName = attackAnimations[UnityEngine.Random.Range(0,attackAnimations.Length)].name;
		}
		// Clearing the handle ends the cooldown, because SetState and Attack both treat a null
		// attack as ready.
		attack = null;
	}


	public void SetState(){
		if (creepState != State.death) {
			if (target != null) {
				// While an attack coroutine runs, the state is not set back to run, so the creep
				// stays in attack until it finishes.
				if (attack == null){
					creepState = State.run;
				}
				if (isCanAttack && distanceToTarget <= attackDistance) {
					creepState = State.attack;
				} 

			} else if (creepState != State.patrol) {
				creepState = State.idle;
			}
		}
	}

	public void SetAnimation(){
		switch (creepState) {
		case State.attack:
			if (! _animation.IsPlaying(randomAttackName)) {
				if (attackAnimations.Length > 0) {
					randomAttackName = attackAnimations[UnityEngine.Random.Range(0,attackAnimations.Length)].name;
				}
				_animation.Play (randomAttackName);
			}
			break;
		case State.patrol:
			_animation.Play (animation.GetClip("walk") == null? "run": "walk");
			break;
		default:
			// Plays the clip named after the state, such as idle or run, only while the creep can
			// be hit.
			if (isHitAble) {
				_animation.Play (creepState.ToString ());
			}

			break;
		}
	}



	public void SetAction(){
		switch (creepState) {
		case State.attack:
			_navAgent.Stop();
			Attack ();
			transform.rotation = Quaternion.LookRotation(target.position-transform.position,Vector3.up);
			break;
		case State.idle:
			_navAgent.Stop();
			StartPatroling();
			break;
		case State.patrol:
			_navAgent.Resume();
			_navAgent.SetDestination(randomPoint);
			// A sqrMagnitude of 35 means within about 5.9 units of the point. A new idle pause and
			// patrol point follow.
			if ((transform.position - randomPoint).sqrMagnitude < 35) {
				StartPatroling();
			}
			break;
		case State.run:
			_navAgent.Resume();
			// Creeps that can attack chase the target, or head back to their spot while the player
			// is inside. Other creeps flee toward randomPoint, which is re-rolled whenever they
			// get close to it.
			_navAgent.SetDestination(isCanAttack? MySingleton.Instance.isPlayerInside? _spawnSpot.transform.position: target.position: randomPoint);

			if ((transform.position - randomPoint).sqrMagnitude < 35) {
				RandomizePoint(UnityEngine.Random.Range(100,100));
			}
			break;
		default:
		
			break;
		}
	}




	IEnumerator patrol;
	public void SetActiveCreep(bool state){
		SetActiveCreep (state,false);	
	}
	public void SetActiveCreep(bool state,bool checkSphere){
		if (checkSphere) {
			// On activation, any collider on layer 11 within 1.3 times attackDistance keeps the
			// creep inactive instead. For example, an attackDistance of 2 checks a 2.6 radius.
			if (state && Physics.CheckSphere(transform.position,attackDistance * 1.3f,1 << 11)){
				SetActiveCreep(false);
				return;
			}
		}


		// walkSpeed is captured once, before any state change alters the agent speed, so later
		// activations don't halve it again.
		if (walkSpeed == 0) {
			walkSpeed = _navAgent.speed / 2;
		}

		// Child 0 holds the visible model. The resets below restore HP, the idle state and
		// hittability when the creep is reused.
		transform.GetChild (0).gameObject.SetActive(state);
		_navAgent.enabled = state;
		this.enabled = state;
		rigidCollider.enabled = true;

		HP = maxHp;
		creepState = State.idle;

		isHitAble = true;
	}

	public void RandomizePoint(float sphereMulti){
		// Adding 2 up to insideUnitSphere gives a vertical offset of 1 to 3 times sphereMulti, so
		// the downward ray starts above the creep. It keeps the first Terrain hit above y = 0, or
		// retries with a new random point.
		randomPoint = (transform.position + (UnityEngine.Random.insideUnitSphere + Vector3.up * 2) * sphereMulti);

		foreach (RaycastHit h in Physics.RaycastAll (randomPoint,Vector3.down)){
			if (h.collider.CompareTag("Terrain")){
				if (h.point.y > 0) {
					randomPoint = h.point;
					return;
				}
			}
		}
		RandomizePoint(sphereMulti);
	}

	/// <summary>
	/// Disables collisions and movement, scatters each drop prefab around a point one unit up,
	/// returns this object to the pool after 60 to 119 seconds, and asks the spot for a new creep
	/// in 120 seconds.
	/// </summary>
	public override bool Destroy ()
	{
		
		rigidCollider.enabled = false;
		_navAgent.Stop();
		foreach (GameObject go in dropPrafabs){
			SmartPool.Instance.Spawn(go, this.transform.position + Vector3.up + UnityEngine.Random.insideUnitSphere, Quaternion.identity);
		}
		SmartPool.Instance.Despawn(gameObject, UnityEngine.Random.Range(60,120));

		creepState = State.death;
		_animation.Play (creepState.ToString ());
		_spawnSpot.Respawn (120);
		return true;
	}

	GameObject go;
	void OnTriggerEnter (Collider _collider)
	{
		if (_collider.CompareTag ("Player")) {
			// Widening the sphere by half, for example from 10 to 15, means the player must go
			// further away to lose the creep than to draw it.
			reactionSphere.radius = reactionDistance * 1.5f;
			SetTarget(_collider.transform);
		}
	}
	void OnTriggerExit (Collider _collider)
	{
		if(_collider.CompareTag("Player")){
			reactionSphere.radius = reactionDistance;
			SetTarget(null);
		}
	}
	/// <summary>
	/// Each non-null target restarts the ForceStop timer, so the creep keeps a target for 20
	/// seconds after the last hit or sighting. Passing null only clears the target.
	/// </summary>
	public void SetTarget(Transform target){
		if (target != null) {
			if (forceStop != null){
				StopCoroutine(forceStop);
			}
			forceStop = ForceStop(20);
			StartCoroutine(forceStop);
		}
		this.target = target;
	}

	Vector3 wantDir;
	float wantRotation;

	NavMeshAgent navAg;
}
