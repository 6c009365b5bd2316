/*
 * A content list entry that stores a prefab name, a bundle name and a URL, and shows the name as
 * its title. Clicking it asks ContentManager to load that bundle and moves the selection indicator
 * here from the previously selected slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ContentSlot : MonoBehaviour {
    [SerializeField]
    Text title;
    [SerializeField]
    Image indicator;
    public string name { get; set; }
    public string bundleName { get; set; }
    public string URL { get; set; }
    public void UpdateSlot(string prefabName,string bundleName, string URL)
    {
        name = prefabName;
        this.bundleName = bundleName;
        // Drops the URL's last character; an empty URL makes Remove throw.
        this.URL = URL.Remove(URL.Length - 1);
        Debug.LogFormat("{0} {1} {2}", prefabName, bundleName, URL);
        SetTitle(prefabName);
    }
    void SetTitle(string text)
    {
        title.text = text;
    }
    /// <summary>
    /// Shared by all slots, so only one indicator is lit at a time.
    /// </summary>
    public static ContentSlot slot;
    public void SetActiveThis()
    {
        ContentManager.instance.SetToLoad(name);
        ContentManager.instance.LoadBundle(URL,name);
        if (slot != null)
            slot.indicator.enabled = false;
        indicator.enabled = true;
        slot = this;
    }
}
