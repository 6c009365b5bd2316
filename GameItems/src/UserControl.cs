using UnityEngine;
using GameEvents;

/// <summary>
/// Entry point for the scene's control toggles and buttons; each call is passed on to the
/// listeners of the matching static event.
/// </summary>
public class UserControl : MonoBehaviour
{
	public static UserControl Instance;

	public static event BoolHandler onSetSwim;
	public static event BoolHandler onSetRun;
	public static event BoolHandler onSetCrouch;
	public static event IntHandler onChangeSensetivity;
	public static event EmptyHandler onAttack;

	void Awake()
	{
		Instance = this;
	}

	public void SetSwim(bool state)
	{
		if (onSetSwim != null)
			onSetSwim(state);
	}

	public void SetRun(bool state)
	{
		if (onSetRun != null)
			onSetRun(state);
	}

	public void SetCrouch(bool state)
	{
		if (onSetCrouch != null)
			onSetCrouch(state);
	}

	/// <summary>
	/// Takes the slider's value; listeners get it as a whole number.
	/// </summary>
	public void ChangeSensetivity(float value)
	{
		if (onChangeSensetivity != null)
			onChangeSensetivity((int)value);
	}

	public void Attack()
	{
		if (onAttack != null)
			onAttack();
	}
}
