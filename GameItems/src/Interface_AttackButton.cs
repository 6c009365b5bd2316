using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The attack button's picture of the equipped weapon with its durability fill.
/// </summary>
public class Interface_AttackButton : MonoBehaviour
{
	public static Interface_AttackButton instance;

	public Image fill;
	public Image icon;

	void Awake()
	{
		instance = this;
	}

	public void SetInfo(float fillAmount, Sprite sprite)
	{
		fill.fillAmount = fillAmount;
		icon.sprite = sprite;
		fill.enabled = true;
		icon.enabled = true;
	}

	public void Disable()
	{
		fill.enabled = false;
		icon.enabled = false;
	}
}
