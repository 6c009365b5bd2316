/*
 * Shows the on or off sprite on the target image, matching the toggle's state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSpriteSwap : MonoBehaviour
{

    [SerializeField]
    Image tergetGraphic;
    [SerializeField]
    Sprite on;
    [SerializeField]
    Sprite off;

    public void SetSprite(Toggle toggle)
    {
        tergetGraphic.sprite = toggle.isOn ? on : off;
    }
}
