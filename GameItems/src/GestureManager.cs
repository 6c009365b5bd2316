/*
 * Shows one on-screen gesture hint at a time. StartGesture activates this object, hides every
 * hint, restarts the matching animation clip and the blink animation, then shows the hint objects
 * for the chosen gesture.
 */
using UnityEngine;

public class GestureManager : MonoBehaviour {

	public enum GestureType{
		SlideAllAxis,
		SlideHorizontal,
		SlideVertical,
		Tap
	}

	public static GestureManager Instance;

	void Awake () {
		Instance = this;
	}

	[SerializeField]
	GameObject horizontalSlide;
	[SerializeField]
	GameObject verticalSlide;
	[SerializeField]
	GameObject tap;
	[SerializeField]
	GameObject highLight;

	[SerializeField]
	Animation _anim;
	[SerializeField]
	Animation _BlickAnim;

	[SerializeField]
	AnimationClip[] anims;

	public void StartGesture (GestureType type) {
		this.gameObject.SetActive (true);
		SetActiveAll (false);
		// Clips are picked by enum value, so anims needs at least four entries in the order
		// SlideAllAxis, SlideHorizontal, SlideVertical, Tap.
		_anim.clip = anims [(int)type];
		// Calling Stop before Play restarts the clip from the beginning even if it is already
		// playing.
		_anim.Stop ();
		_anim.Play();

		_BlickAnim.Stop();
		_BlickAnim.Play();
	
		switch (type) {
			case GestureType.SlideAllAxis:
				horizontalSlide.SetActive (true);
				verticalSlide.SetActive (true);
				break;
			case GestureType.SlideHorizontal:
				horizontalSlide.SetActive (true);
				break;
			case GestureType.SlideVertical:
				verticalSlide.SetActive (true);
				break;
			case GestureType.Tap:
				tap.SetActive (true);
				break;
		}
	}

	void SetActiveAll(bool state) {
		horizontalSlide.SetActive (state);
		verticalSlide.SetActive (state);
		tap.SetActive (state);
	}
}
