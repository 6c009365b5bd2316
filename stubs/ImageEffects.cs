// Stand-in for the camera image-effects package: effect components the game only holds and switches through enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : MonoBehaviour
	{
	}

	public class BlurOptimized : MonoBehaviour
	{
	}
}
