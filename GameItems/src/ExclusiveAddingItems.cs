using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ExclusiveAddingItems : MonoBehaviour
{
	/// <summary>
	/// Fades the text's alpha in to 1 or out to 0 over the given seconds; run it as a coroutine.
	/// </summary>
	public static IEnumerator AlphaFade(Text text, bool fadeIn, float time)
	{
		Color color = text.color;
		for (float i = 0; i < time; i += Time.deltaTime)
		{
			color.a = fadeIn ? i / time : 1 - i / time;
			text.color = color;
			yield return null;
		}
		color.a = fadeIn ? 1 : 0;
		text.color = color;
	}
}
