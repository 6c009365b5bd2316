using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health bar and name of the last target hit.
/// </summary>
public class Interface_TargetInfo : MonoBehaviour
{
	public static Interface_TargetInfo instance;

	public Image fill;
	public Text targetName;

	void Awake()
	{
		instance = this;
	}

	public void SetInfo(float fillAmount, string name)
	{
		fill.fillAmount = fillAmount;
		targetName.text = name;
	}
}
