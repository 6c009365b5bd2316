using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds the player's cameras and view settings; CameraSetup fills in the cameras when the player
/// rig starts.
/// </summary>
public class SettingsController : MonoBehaviour
{
	public static SettingsController Instance;

	public Camera TPCamera;
	public Camera FPCamera;
	public ColorCorrectionCurves CC;

	public bool fog { get; private set; }
	public bool underwaterFog { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void SetFog(bool on, bool underwater)
	{
		fog = on;
		underwaterFog = underwater;
	}

	public void SetCamerasEnable(bool state)
	{
		if (TPCamera != null)
			TPCamera.enabled = state;
		if (FPCamera != null)
			FPCamera.enabled = state;
	}

	/// <summary>
	/// The camera the player is looking through: the enabled one of the two, else the main camera.
	/// </summary>
	public Camera GetNPCamera()
	{
		if (FPCamera != null && FPCamera.isActiveAndEnabled)
			return FPCamera;
		if (TPCamera != null && TPCamera.isActiveAndEnabled)
			return TPCamera;
		return Camera.main;
	}
}
