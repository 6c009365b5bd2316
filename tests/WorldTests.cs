/*
 * Checks the game scene's world objects and controls: creeps that wake, chase, bite, die with
 * drops, respawn, flee or turn back from a shelter; third- and first-person movement, crouching
 * and jumping; the boat, the door, the day clock and the HUD panels. Input goes through
 * CnInputManager buttons and axes, triggers are fired with SendMessage, and StandIn.Frame or Run
 * advance the clock. The Creep and Jump helpers keep the call order these features need: trigger,
 * frame, trigger to wake a creep, and press, frame, release, frame for a jump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CnControls;
using GameItems;
using Xunit;

public class WorldTests : SceneTest
{
	GameObject player { get { return Scenes.player; } }
	CapsuleCollider body { get { return player.GetComponent<CapsuleCollider> (); } }
	/// <summary>
	/// Straight-line distance from a component to the player, used for the chase, flee and return
	/// checks.
	/// </summary>
	float Distance (Component c) { return Vector3.Distance (c.transform.position, player.transform.position); }

	/// <summary>The spot's creep, switched on by the player's creep trigger, then the player enters its sphere.</summary>
	CreepController Creep ()
	{
		CreepController creep = Scenes.creepSpot.GetComponentInChildren<CreepController> ();
		player.transform.Find ("CreepTrigger").SendMessage ("OnTriggerEnter", creep.GetComponent<CapsuleCollider> ());
		// One 0.02 s frame between the two triggers lets the first take effect before the creep is
		// told the player's body entered.
		StandIn.Frame (0.02f);
		creep.SendMessage ("OnTriggerEnter", body);
		return creep;
	}

	/// <summary>A press read in one frame's update, then the next physics step.</summary>
	static void Jump ()
	{
		CnInputManager.SetButton ("Jump", true);
		StandIn.Frame (0.02f);
		CnInputManager.SetButton ("Jump", false);
		StandIn.Frame (0.02f);
	}

	[Fact]
	public void ACreepSpawnsInactiveChasesBitesDiesWithDropsAndRespawns ()
	{
		// Seeds Unity's random generator so spawn, chase and drop results repeat between runs.
		UnityEngine.Random.InitState (1);
		Load ("GameScene", 1f);
		CreepController creep = Scenes.creepSpot.GetComponentInChildren<CreepController> ();
		// After load the creep component is off and its first child is inactive.
		Assert.False (creep.enabled || creep.transform.GetChild (0).gameObject.activeSelf);
		// In the first seconds, a body on layer 11 in its spot keeps it off.
		GameObject other = new GameObject ("Other") { layer = 11 };
		other.transform.position = creep.transform.position;
		other.AddComponent<BoxCollider> ();
		player.transform.Find ("CreepTrigger").SendMessage ("OnTriggerEnter", creep.GetComponent<CapsuleCollider> ());
		Assert.False (creep.enabled || creep.transform.GetChild (0).gameObject.activeSelf);
		// The blocker is destroyed and a frame passes so it is gone before the real wake-up.
		UnityEngine.Object.Destroy (other);
		StandIn.Frame (0.02f);
		Creep ();
		Assert.True (creep.enabled && creep.transform.GetChild (0).gameObject.activeSelf);
		// Eight seconds of chasing end within 3 units of the player, with health at 590 or less
		// from bites.
		StandIn.Run (8f);
		Assert.True (Distance (creep) < 3f);
		Assert.True (player.GetComponent<PlayerStats> ().health_Level <= 590f);
		// 50 damage kills it and leaves exactly two objects named Meat or Leather among all
		// DB_Item objects.
		creep.GetDamage (50, DamageType.Creep, player.transform);
		Assert.Equal (2, UnityEngine.Object.FindObjectsOfType<DB_Item> ().Count (i => i.name.StartsWith ("Meat") || i.name.StartsWith ("Leather")));
		// After 121 seconds it is back under its spot, active but with the component off and at
		// full HP.
		StandIn.Run (121f);
		Assert.True (creep.gameObject.activeSelf && !creep.enabled && creep.HP == creep.maxHp);
		Assert.Same (Scenes.creepSpot.transform, creep.transform.parent);
		Assert.Empty (errors);
	}

	[Fact]
	public void ACreepThatCannotAttackFlees ()
	{
		UnityEngine.Random.InitState (2);
		Load ("GameScene", 1f);
		// Set returns the creep, so isCanAttack can be cleared inline; the agent then moves toward
		// a point more than 5 units from the player.
		NavMeshAgent agent = Creep ().Set ("isCanAttack", false).GetComponent<NavMeshAgent> ();
		StandIn.Run (1f);
		Assert.False (agent.isStopped);
		Assert.True (Vector3.Distance (agent.destination, player.transform.position) > 5f);
	}

	[Fact]
	public void ThirdPersonInputMovesTurnsAndAnimatesAndTheControlEventsChangeIt ()
	{
		Load ("GameScene", 1f);
		Animator animator = player.GetComponent<Animator> ();
		AudioSource voice = player.GetComponent<AudioSource> ();
		var steps = new HashSet<string> ();
		CnInputManager.SetAxis ("Vertical", 1f);
		// 50 frames of 0.02 s make one second of forward input; each frame records the voice's
		// last clip name, null before any has played.
		for (int i = 0; i < 50; i++) {
			StandIn.Frame (0.02f);
			steps.Add (voice.lastPlayed?.name);
		}
		Assert.True (player.transform.position.z > 2f && animator.GetFloat ("Forward") > 0.9f && animator.GetBool ("OnGround"));
		// Both step clips must appear among the recorded names.
		Assert.Subset (steps, new HashSet<string> { "StepLeft", "StepRight" });
		// At sensitivity 90, a full MouseTouchX for one second turns the body to about 90 degrees.
		UserControl.Instance.ChangeSensetivity (90f);
		CnInputManager.SetAxis ("MouseTouchX", 1f);
		StandIn.Run (1f);
		Assert.InRange (player.transform.eulerAngles.y, 80f, 100f);
		CnInputManager.SetAxis ("MouseTouchX", 0f);
		// Switching run on and back off leaves walking, which covers 0.5 to 1.5 units in the next
		// second with Vertical still at 1.
		InterfaceController.Instance.runToggle.isOn = true;
		InterfaceController.Instance.runToggle.isOn = false;
		Vector3 from = player.transform.position;
		StandIn.Run (1f);
		Assert.InRange (Vector3.Distance (from, player.transform.position), 0.5f, 1.5f);
		// Crouching while swimming shrinks the capsule to 0.8 and lowers the camera offset to 0.8;
		// standing puts the offset back at 1.6.
		InterfaceController.Instance.crouchToggle.isOn = true;
		UserControl.Instance.SetSwim (true);
		StandIn.Run (0.1f);
		Assert.Equal (0.8f, body.height, 3);
		Assert.Equal (0.8f, SimpleFollow.instance.deltaPosition.y, 3);
		Assert.True (animator.GetBool ("Crouch") && animator.GetBool ("Swim"));
		InterfaceController.Instance.crouchToggle.isOn = false;
		StandIn.Run (0.1f);
		Assert.Equal (1.6f, SimpleFollow.instance.deltaPosition.y, 3);
		Assert.False (animator.GetBool ("Crouch"));
		Assert.Empty (errors);
	}

	[Fact]
	public void JumpsOnlyFromTheGroundedStateUncrouchedAndLowHeadroomKeepsACrouch ()
	{
		Load ("GameScene", 1f);
		Animator animator = player.GetComponent<Animator> ();
		UserControl.Instance.SetCrouch (true);
		// A jump pressed while crouched leaves the player grounded, as checked below.
		Jump ();
		GameObject roof = new GameObject ("Roof");
		// A roof 1.3 above the feet leaves too little room, so releasing crouch keeps the crouch
		// and a capsule under 1.
		roof.transform.position = player.transform.position + Vector3.up * 1.3f;
		roof.AddComponent<BoxCollider> ().size = new Vector3 (2f, 0.2f, 2f);
		UserControl.Instance.SetCrouch (false);
		StandIn.Run (0.1f);
		Assert.True (animator.GetBool ("OnGround") && animator.GetBool ("Crouch") && body.height < 1f);
		UnityEngine.Object.Destroy (roof);
		StandIn.Run (0.1f);
		// With the roof gone and crouch released, the jump leaves the ground, clears crouch and
		// gives upward speed above 5.
		Jump ();
		Assert.False (animator.GetBool ("OnGround") || animator.GetBool ("Crouch"));
		Assert.True (player.GetComponent<Rigidbody> ().velocity.y > 5f);
		StandIn.Run (3f);
		// Forcing the Airborne state after landing shows that a press outside the grounded state
		// does not jump.
		animator.Play ("Airborne");
		Jump ();
		Assert.True (animator.GetBool ("OnGround"));
	}

	[Fact]
	public void FirstPersonInputMovesTheControllerPitchesTheCameraWithinItsLimitsJumpsAndLocks ()
	{
		Load ("GameScene", 1f);
		GameObject fp = Scenes.firstPerson;
		// The first-person rig is switched on and given one frame before any input.
		fp.SetActive (true);
		AudioSource audio = fp.GetComponent<AudioSource> ();
		StandIn.Frame (0.02f);
		CnInputManager.SetAxis ("Vertical", 1f);
		// The camera's local x pitch stops at 45 and, with the axis reversed, at 315, which is
		// -45; one second of forward input keeps z within 1 of the start.
		CnInputManager.SetAxis ("MouseTouchY", -1f);
		StandIn.Run (1f);
		Assert.InRange (fp.transform.position.z, -1f, 1f);
		Assert.Equal (45f, Scenes.fpCamera.transform.localEulerAngles.x, 3);
		Assert.StartsWith ("Step", audio.lastPlayed.name);
		CnInputManager.SetAxis ("MouseTouchY", 1f);
		CnInputManager.SetAxis ("Vertical", 0f);
		StandIn.Run (1f);
		Assert.Equal (315f, Scenes.fpCamera.transform.localEulerAngles.x, 3);
		// jump lifts the controller above 2.2 within 0.1 s with the Jump clip, and the Land clip
		// has played two seconds later.
		fp.GetComponent<ModifyFirstPersonController> ().jump ();
		StandIn.Run (0.1f);
		Assert.True (fp.transform.position.y > 2.2f && audio.lastPlayed.name == "Jump");
		StandIn.Run (2f);
		Assert.Equal ("Land", audio.lastPlayed.name);
		// After lockControl, forward input leaves the position exactly unchanged.
		fp.GetComponent<ModifyFirstPersonController> ().lockControl ();
		CnInputManager.SetAxis ("Vertical", 1f);
		Vector3 from = fp.transform.position;
		StandIn.Run (0.5f);
		Assert.Equal (from, fp.transform.position);
		Assert.Empty (errors);
	}

	[Fact]
	public void TheBoatSeatsThePlayerMovesAtWaterHeightAndFreesThePlayer ()
	{
		Load ("GameScene", 1f);
		GameBoat boat = Scenes.boat.GetComponent<GameBoat> ();
		// Use seats the player under the boat's Seat child and makes its rigidbody kinematic.
		boat.Use ();
		Assert.Same (boat.transform.Find ("Seat"), player.transform.parent);
		Assert.True (player.GetComponent<Rigidbody> ().isKinematic);
		CnInputManager.SetAxis ("Vertical", 1f);
		CnInputManager.SetAxis ("Horizontal", 1f);
		// 2.5 s of forward and right input move the boat forward and turn it, while its y stays at
		// water level.
		StandIn.Run (2.5f);
		Assert.True (boat.transform.position.z > 0.5f && boat.transform.eulerAngles.y > 0.5f);
		Assert.Equal (Scenes.waterLevel, boat.transform.position.y, 3);
		// A second Use frees the player, restores physics and places it 1.5 above the boat.
		boat.Use ();
		Assert.Null (player.transform.parent);
		Assert.False (player.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (boat.transform.position.y + 1.5f, player.transform.position.y, 3);
		Assert.Empty (errors);
	}

	[Fact]
	public void TheDoorTogglesItsColliderAnimatorAndSound ()
	{
		Load ("GameScene");
		GameDoor door = Scenes.door.GetComponent<GameDoor> ();
		// The first Use closes the door, making the collider solid and playing a Door clip; the
		// second opens it again.
		door.Use ();
		Assert.False (door.GetComponent<BoxCollider> ().isTrigger || door.GetComponent<Animator> ().GetBool ("isOpen"));
		Assert.StartsWith ("Door", door.GetComponent<AudioSource> ().lastPlayed.name);
		door.Use ();
		Assert.True (door.GetComponent<BoxCollider> ().isTrigger && door.GetComponent<Animator> ().GetBool ("isOpen"));
	}

	[Fact]
	public void TheDebugSliderSetsTheHourAndANewDayShowsTheDayOfTheMonthAsThePointerTurns ()
	{
		Load ("GameScene");
		InterfaceController hud = InterfaceController.Instance;
		// The cycle is set to a month's last day and the slider puts the hour at 23.99, so five
		// seconds cross midnight and show day 1.
		TOD_Sky.Instance.Cycle.DateTime = new DateTime (2000, 1, 31);
		Slider slider = new GameObject ("Hour").AddComponent<Slider> ();
		slider.value = 23.99f;
		UnityEngine.Object.FindObjectOfType<FPSTEST> ().SetTimeOfDay (slider);
		Assert.True (SunController.isNight ());
		StandIn.Run (5f);
		Assert.Equal ("1", hud.daysCountText.text);
		// The pointer turns 15 degrees per hour from 180, e.g. hour 0.5 gives 187.5, checked to
		// one decimal place.
		Assert.Equal (180f + TOD_Sky.Instance.Cycle.Hour * 15f, hud.timePointer.eulerAngles.z, 1);
		Assert.Empty (errors);
	}

	[Fact]
	public void ShelterKeepsThePlayerInsideWhileAnyVolumeHoldsItAndCreepsTurnBack ()
	{
		Load ("GameScene", 1f);
		// While the player is inside the shelter, a woken creep goes back to within 3 units of its
		// spot in four seconds.
		Scenes.shelter.SendMessage ("OnTriggerEnter", body);
		Assert.True (MySingleton.Instance.isPlayerInside);
		CreepController creep = Creep ();
		StandIn.Run (4f);
		Assert.True (Vector3.Distance (creep.transform.position, Scenes.creepSpot.transform.position) < 3f);
		GameObject hut = new GameObject ("Hut");
		// With a second volume also holding the body, leaving the shelter keeps the player inside;
		// leaving the last one lets it out.
		hut.AddComponent<PlayerInsideTrigger> ().SendMessage ("OnTriggerEnter", body);
		Scenes.shelter.SendMessage ("OnTriggerExit", body);
		Assert.True (MySingleton.Instance.isPlayerInside);
		hut.SendMessage ("OnTriggerExit", body);
		Assert.False (MySingleton.Instance.isPlayerInside);
		// Once the player is out, the creep closes in by more than 5 units in two seconds.
		float far = Distance (creep);
		StandIn.Run (2f);
		Assert.True (Distance (creep) < far - 5f);
		// Loading a scene sends no exit, yet the volume that goes away lets the player out.
		Scenes.shelter.SendMessage ("OnTriggerEnter", body);
		Load ("GameScene");
		Assert.False (MySingleton.Instance.isPlayerInside);
		Assert.Empty (errors);
	}

	[Fact]
	public void CamerasGoToSettingsTheSkyFollowsTheRigAndAreOffOnlyOnTheThirdPanel ()
	{
		Load ("GameScene");
		InterfaceController hud = InterfaceController.Instance;
		SettingsController settings = SettingsController.Instance;
		Assert.Same (Scenes.fpCamera.GetComponent<Camera> (), settings.FPCamera);
		Assert.Same (Scenes.cameraRig.transform, Scenes.sky.GetComponent<SimpleFollow> ().m_transform);
		// Panels 2, 1 and 0 in turn: only the chosen panel is active, and both cameras are on for
		// every panel except 2.
		for (int i = 2; i >= 0; i--) {
			hud.SetActivePanel (i);
			Assert.Equal (i != 2, settings.FPCamera.enabled && settings.TPCamera.enabled);
			Assert.Equal (new[] { i }, Enumerable.Range (0, 3).Where (p => hud.Panels [p].activeSelf));
		}
		// In Russian the second player tab sets the tab title, and exactly one tab is active.
		SmartLocalization.LanguageManager.Instance.ChangeLanguage ("ru");
		hud.SetActiveTab (hud.PlayerTabs [1]);
		Assert.Equal ("Создание", hud.tabName.text);
		Assert.Single (hud.PlayerTabs, t => t.activeSelf);
		// LockAttack(true) shows the placing view and hides the controls.
		hud.LockAttack (true);
		Assert.True (hud.placing.activeSelf && !hud.controls.activeSelf);
		// During a two-second sleep, at one second the indicator is on and nearly opaque with the
		// sleep icon hidden; at 2.1 seconds it is off.
		hud.StartCoroutine (hud.InterfaceSleep (2f));
		StandIn.Run (1f);
		Assert.True (hud.sleepIndicator.enabled && hud.sleepIndicator.color.a > 0.9f && !hud.sleepIcon.activeSelf);
		StandIn.Run (1.1f);
		Assert.False (hud.sleepIndicator.enabled);
	}
}
