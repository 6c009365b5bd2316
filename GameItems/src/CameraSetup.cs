/*
 * At startup, hands this object's two cameras and color-correction effect to the shared
 * SettingsController and makes the sky's SimpleFollow track this transform.
 */
using UnityStandardAssets.ImageEffects;
using UnityEngine;

public class CameraSetup : MonoBehaviour {
    public Camera TPCamera;
    public Camera FPCamera;
    public ColorCorrectionCurves cc;
    /// <summary>
    /// Both singleton Instance values must already be set when Start runs, or these assignments
    /// throw.
    /// </summary>
    void Start() {
        SettingsController.Instance.TPCamera = TPCamera;
        SettingsController.Instance.FPCamera = FPCamera;
        SettingsController.Instance.CC = cc;
        TOD_Sky.Instance.GetComponent<SimpleFollow>().m_transform = transform;
    }
}
