/*
 * Looks up translated strings and switches the game language. Keys are a category prefix plus an
 * English name, and a missing key falls back to the name itself. Start defaults to en-GB, runs the
 * bundle check, then reapplies the language saved in PlayerPrefs through SetLocale, which
 * retranslates the registered Text components and changes their font.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
    public static Localization instance;

    [SerializeField]
    private Font ru;
    [SerializeField]
    private Font en;
    public Text[] allTexts;
    public Transform transf;
    public bool getTexts;
    public GameObject panel;

    void Awake()
    {
        instance = this;

    }

    [ExecuteInEditMode]
    void Start()
    {
        if (LanguageManager.Instance.IsCultureSupported("en-GB"))
        {
            LanguageManager.Instance.ChangeLanguage("en-GB");
        }
          
        ПроверкаБандла();


        if (PlayerPrefs.HasKey("Language"))
        {

            SetLocale(PlayerPrefs.GetString("Language"));
        }
    }

    public static string GetTutorialLane(string engName)
    {
        return GetValueWithinCategory("Tutorial.", engName);
    }
    public static string GetItemName(string engName)
    {
        return GetValueWithinCategory("Item.", engName);
    }
    public static string GetTip(string engName)
    {
            return GetValueWithinCategory("Tips.", engName);
    }

    public static string GetTabName(string engName)
    {
        return GetValueWithinCategory("Tab.", engName);
    }

    public static string GetValueWithinCategory(string category, string  key)
    {
        string value;
        var keys = LanguageManager.Instance.GetKeysWithinCategory(category);
        // For example, category Item. and key Rope form Item.Rope; if that key is absent the
        // warning is logged and Rope is returned.
        if (keys.Exists(x => x == category + key))
        {
            value =LanguageManager.Instance.GetTextValue(keys.Find(x => x == category + key));
        }
        else
        {
            Debug.LogWarningFormat("[Cant translate item name: {0}]",key);
            value = key;
        }
        return value;
    }

    public void ПроверкаБандла()
    {
        // Shows the panel when the app's bundle identifier matches neither listed identifier.
        if (Application.bundleIdentifier != "com.renreZa.sievolve" && Application.bundleIdentifier != "com.renreZa.sievolvecreativ")
        {
            panel.SetActive(true);
        }
    }
     

    public void SetLocale(Dropdown dropdown)
    {
        // The selected option's text is used as the language code.
        SetLocale(dropdown.options[dropdown.value].text);
    }

    public void SetLocale(string name)
    {
       
        PlayerPrefs.SetString("Language", name);

		var category = Application.loadedLevelName == "MainMenu" ? "Menu." : "Game.";

        // Any code other than ru gets the en font.
        var font = name == "ru" ? ru : en;

        var curLang = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
        // Texts are matched by their current translation: each Text equal to a key's value in the
        // loaded language gets that key's value in the new one, read by switching language briefly
        // and back. Texts matching no key are left alone, and when name is already loaded nothing
        // is retranslated and fonts stay as they are.
        if (name != curLang)
        {
            var keys = LanguageManager.Instance.GetKeysWithinCategory(category);

            string search = string.Empty;
            foreach (var key in keys)
            {
                search = LanguageManager.Instance.GetTextValue(key);

                foreach (var item in allTexts)
                {
                    if (item == null || item.text != search)
                        continue;
                     
                    LanguageManager.Instance.ChangeLanguage(name);

                    item.text = LanguageManager.Instance.GetTextValue(key);
                    item.font = font;
                    LanguageManager.Instance.ChangeLanguage(curLang);


                }
            }
        }

		LanguageManager.Instance.ChangeLanguage(name);
	}
    
}
