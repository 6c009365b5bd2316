/*
 * Two inspector toggles work as one-shot buttons, in edit mode as well as play mode: the first
 * loads every sprite under a Resources path and collects all child Images, and the second gives
 * each Image the loaded sprite whose name matches its current one.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class ChangeToAtals : MonoBehaviour
{
    [SerializeField]
    Sprite[] sprites;
    [SerializeField]
    Image[] images;

    [SerializeField]
    bool GetImages;
    [SerializeField]
    bool SetNew;

    void Update()
    {
        if (GetImages)
        {
            // Clearing the flag first makes the action run once per click, not every frame.
            GetImages = false;
            sprites = Resources.LoadAll<Sprite>("12312312312");
            images = GetComponentsInChildren<Image>();
        }
        if (SetNew)
        {
            SetNew = false;
            foreach (var image in images)
            {
                foreach (var sprite in sprites)
                {
                    // Images with no sprite are skipped; if several loaded sprites share a name,
                    // the last one in the array wins.
                    if (image.sprite != null)
                    if (sprite.name == image.sprite.name)
                    {
                        image.sprite = sprite;
                    }
                }
            }
        }
    }
}
