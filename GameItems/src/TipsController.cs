/*
 * Shows tip text sent through EventManager events. A timed tip shows for three seconds, then hides
 * the background and fades the text out through ExclusiveAddingItems.AlphaFade. A static tip stays
 * until replaced. The running coroutine is kept in tip, so each new tip stops the previous one
 * first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TipsController : MonoBehaviour
{

    [SerializeField]
    private Text tipText;
    [SerializeField]
    Image background;
    public IEnumerator tip;

    void OnEnable()
    {
        GameEvents.EventManager.Instance.setTip += SetTip;
        GameEvents.EventManager.Instance.setStaticTip += SetStaticTip;
    }

    void OnDisable()
    {
        GameEvents.EventManager.Instance.setTip -= SetTip;
        GameEvents.EventManager.Instance.setStaticTip -= SetStaticTip;
    }

    public IEnumerator Tip(string msg)
    {
        if (background != null)
        {
            background.enabled = true;
        }
        // An empty localization result falls back to showing the key itself.
        tipText.text = Localization.GetTip(msg) != string.Empty ? Localization.GetTip(msg) : msg;
        tipText.color = Color.white;
        yield return new WaitForSeconds(3);

        if(background != null)
            background.enabled = false;

        yield return ExclusiveAddingItems.AlphaFade(tipText, false, 1f);
        // Cleared so a later call knows no coroutine is left to stop.
        tip = null;

    }

    public void SetTip(string msg)
    {
        if (tip != null)
        {
            StopCoroutine(tip);
        }
        tip = Tip(msg);
        StartCoroutine(tip);
    }

    public void SetStaticTip(string msg)
    {
        if (tip != null)
        {
            StopCoroutine(tip);
            tip = null;
        }
        // Static tips stay until replaced; as in Tip, the background is optional.
        if (background != null)
            background.enabled = true;
        tipText.text = Localization.GetTip(msg) != string.Empty ? Localization.GetTip(msg) : msg;
        tipText.color = Color.white;
    }
}
