/*
 * Singleton modal for error and confirmation messages: SetError shows the panel, picks which of
 * the action and close buttons appear, fills the text and wires the action button. Messages are
 * English strings keyed by ErrorType; each is also used, prefixed with "Error.", as the
 * localization key, and shown as is when no translation exists.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using UnityEngine.Events;

public class ErrorDialog : MonoBehaviour
{
    [SerializeField]
    private Text errorText;
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private GameObject ActionButton;
    [SerializeField]
    private GameObject CloseButton;

    public static ErrorDialog instance;

    private Dictionary<ErrorType, UnityAction> errorAction = new Dictionary<ErrorType, UnityAction>();

    private Dictionary<ErrorType, string> errorString;

    public ErrorDialog()
    {
        // Built in the constructor, so the table is ready before any Awake or SetError call.
        errorString = new Dictionary<ErrorType, string>
        {
            {ErrorType.CantSleep, "You can sleep only at night." },
            {ErrorType.Fishing, "You can't go fishing here." },
            {ErrorType.NotEnoughtMoney, "Not enough money!" },
            {ErrorType.CantPlace, "This object should be combined!" },
            {ErrorType.CraftFail, "Not enough resources! Do you wanna get it? Ads will be shown!" },
            {ErrorType.EmptyCraftRecepie, "Select what you want to craft." },
            {ErrorType.HookLosed, "Fishing failed. You lost a hook." },
            {ErrorType.VideoFailed,"Video failed to load."},
            {ErrorType.ShopSure, "Are you sure you want to buy this?" },
            {ErrorType.CraftSkip, "Are you sure you want to spend 5 GOLD to skip?" },
            {ErrorType.RewardNotReady, "Reward video not yet available." },

        };
    }

    public enum ActionType
    {
        onlyCansel,
        onlyAction,
        ActionCansel
    }

    public enum ErrorType
    {
        CantSleep,
        CraftFail,
        Fishing,
        NotEnoughtMoney,
        CantPlace,
        EmptyCraftRecepie,
        HookLosed,
        VideoFailed,
        ShopSure,
        CraftSkip,
        RewardNotReady
    }

    void Awake()
    {
        instance = this;
    }

   

    public void SetError(ErrorType error, ActionType actionType)
    {
        Debug.LogFormat("SetError");

        SetActive(true);
        // onlyCansel shows only the close button, onlyAction only the action button, ActionCansel
        // both.
        ActionButton.SetActive(actionType != ActionType.onlyCansel);
        CloseButton.SetActive(actionType != ActionType.onlyAction);

        string text;

        errorString.TryGetValue(error, out text);
        errorText.text = LanguageManager.Instance.GetTextValue("Error." + text);
        // An empty lookup result means the key has no translation, so the English text is shown
        // instead.
        if (errorText.text == string.Empty)
        {
            errorText.text = text;
            Debug.LogWarning("Error translation not found " + text);
        }


        // The action button gets a listener from errorAction only when it is shown.
        if (actionType != ActionType.onlyCansel)
        {
            UnityAction action;
            errorAction.TryGetValue( ErrorType.Fishing, out action);

            // Clears earlier listeners, as the action overload does.
            RemoveListeners();
            if (action != null)
                ActionButton.GetComponent<Button>().onClick.AddListener(action);
        }
    }

    public void SetError(ErrorType error, UnityAction action)
    {
        Debug.LogFormat("SetError");
        SetActive(true);
        // The close button is always shown here; the action button appears only when an action is
        // passed, with its old listeners cleared first so earlier actions don't also fire.
        CloseButton.SetActive(true);

        string text;

        errorString.TryGetValue(error, out text);
        errorText.text = LanguageManager.Instance.GetTextValue("Error." + text);
        if (errorText.text == string.Empty)
        {
            errorText.text = text;
            Debug.LogWarning("Error translation not found " + text);
        }

        if (action != null)
        {
            RemoveListeners();
            ActionButton.SetActive(true);
            ActionButton.GetComponent<Button>().onClick.AddListener(action);
        }
        else
            ActionButton.SetActive(false);
    }

    private void RemoveListeners()
    {
        ActionButton.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Only toggles the panel; button states stay as the last SetError left them.
    /// </summary>
    public void SetActive(bool state)
    {
        panel.SetActive(state);
    }
    
}
