/*
 * Exposes a write-only IsOn that sets the Toggle and refreshes its sprite; components are looked
 * up on first use, so the setter works even before Awake or Start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(ToggleSpriteSwap))]
[RequireComponent (typeof(Toggle))]
public class ToggleSettingsView : MonoBehaviour
{

    Toggle toggleComponent;
    ToggleSpriteSwap toggleSpriteSwap;

    public bool IsOn
    {
        set
        {
            if (toggleComponent == null)
                toggleComponent = GetComponent<Toggle>();
            if(toggleSpriteSwap == null)
                toggleSpriteSwap = GetComponent<ToggleSpriteSwap>();
            toggleComponent.isOn = value;
            toggleSpriteSwap.SetSprite(toggleComponent);
        }
    }

}
