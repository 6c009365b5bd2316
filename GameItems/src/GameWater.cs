/*
 * Decides on each player update whether the first-person camera is below the water object. When
 * that changes, it switches the underwater visuals, fog and swimming, and runs an oxygen countdown
 * that ends the game. Material and reflection changes arrive through EventManager events. OnEnable
 * and OnDisable add and remove all three handlers as a set.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using GameEvents;

public class GameWater : MonoBehaviour {

	public static GameWater instance;

	void Awake() {
		instance = this;
	}

	private Renderer waterRend {
		get {
			if (_waterRend == null)
			{
				_waterRend = instance.GetComponent<Renderer>();
			}
			return _waterRend;
		}
	}
	private Renderer _waterRend;

	private Transform _camera {
		
		get {
			if (_cam == null)
			{
				if (SettingsController.Instance.FPCamera != null)
				{
					_cam = SettingsController.Instance.FPCamera.transform;
				}
			}
			return _cam;
		}
	}
	private Transform _cam;
	private Transform _player {
		get {
			if (player == null)
			{
				player = PlayerStats.instance.transform;
			}
			return player;
		}
	}
	private Transform player;

	public static bool isUnderWater { get; private set; }
	bool oldUnderwater;

	void OnEnable(){
		GameEvents.EventManager.Instance.setWaterMaterial += SetWaterMaterial;
		GameEvents.EventManager.Instance.setWaterReflection += SetWaterReflective;
		PlayerStats.playerUpdate += this.PlayerUpdate;
	}



	void OnDisable(){
		GameEvents.EventManager.Instance.setWaterMaterial -= SetWaterMaterial;
		GameEvents.EventManager.Instance.setWaterReflection -= SetWaterReflective;
		PlayerStats.playerUpdate -= this.PlayerUpdate;
	}


	void SetWaterReflective(bool state) {
		reflect.enabled = state;
	}

	void SetWaterMaterial(Material material) {
		waterRend.material = material;

	}

	void PlayerUpdate() {
		CheckUnderwater();
	}


	void OnStateChange()
	{
		if (isUnderWater) {
			// The water object is turned upside down while the camera is below it.
			transform.rotation = Quaternion.Euler (180, 0, 0);

			// The null check stops a second countdown from starting. Leaving the water stops the
			// countdown and clears the reference, so the next dive starts a fresh 25 seconds.
			if (death == null) {
				death = Death ();
				StartCoroutine (death);
			}
		} else
		{
			transform.rotation = Quaternion.Euler (0, 0, 0);
			EventManager.Instance.DryLense();
			if (death != null) {
				StopCoroutine (death);
				oxygenPanel.SetActive (false);
				death = null;
			}
		}
		underwater.SetActive(isUnderWater);
		SettingsController.Instance.SetFog (true, isUnderWater);
		UserControl.Instance.SetSwim (isUnderWater);

	}


	[SerializeField]
	UnityStandardAssets.ImageEffects.BlurOptimized[] blur;


	public GameObject underwater;
	public GameObject oxygenPanel;
	public Image oxygenFill;

	AudioSource audioCamera;


	IEnumerator death;
	IEnumerator gatheringWater;
	public AQUAS_Reflection reflect;

	IEnumerator Death()
	{
		oxygenPanel.SetActive (true);

		int secondsToDeath = 25;
		float step = 0.3f;
		// Ticks every 0.3 s for about 84 steps; after the wait at i = 15 the bar shows (25 - 15) /
		// 25 = 0.4. GameOver runs when the loop ends.
		for (float i = 0; i < secondsToDeath; i = i + step)
		{
			yield return new WaitForSeconds(step);

			oxygenFill.fillAmount = (secondsToDeath - i) / secondsToDeath;
		}
		SaveController.instance.GameOver ();
	}

	void CheckUnderwater()
	{
		if (_camera)
		{
			// The camera counts as under water when it is lower than this object's pivot. Until a
			// camera is found, the last value is kept.
			isUnderWater = _camera.position.y < transform.position.y;
		}

		// oldUnderwater starts false, so nothing happens until the camera first goes below the
		// surface.
		if (oldUnderwater != isUnderWater) {
			oldUnderwater = isUnderWater;
			OnStateChange ();
		}

	}
}
