/*
 * Drives a rate-us panel and menu buttons. Each enabled instance subscribes to the static showRate
 * event, so ShowRateUs from anywhere toggles every enabled panel and does nothing when none is
 * enabled.
 */
using UnityEngine;
using GameEvents;


public class MoreGames : MonoBehaviour {

    public static event BoolHandler showRate;


    [SerializeField]
    private GameObject rateUsPanel;

    void Awake()
    {
        MySingleton.Instance.levelToload = string.Empty;
    }

    public static void ShowRateUs(bool state)
    {
        if (showRate != null)
            showRate(state);
    }


    void OnEnable () {
        showRate += ShowRatePanel;
    }

    void OnDisable()
    {
        showRate -= ShowRatePanel;
    }

    void ShowRatePanel(bool state)
    {
        rateUsPanel.SetActive(state);
    }

    /// <summary>
    /// Writing this key, ShowRateUs by default, stops the singleton's Awake from raising the panel
    /// on later launches.
    /// </summary>
    public void SetInt(string name = "ShowRateUs")
    {
        PlayerPrefs.SetInt(name, 1);
    }

    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    public void ExitButton()
    {
        Application.Quit();
    }
}
