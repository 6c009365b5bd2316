/*
 * On Awake, shows the creative objects and hides the others when MySingleton.isPremium is true,
 * and does the reverse when it is false.
 */
using UnityEngine;
public class CreativeModeController : MonoBehaviour {
    [SerializeField]
    GameObject[] creative;
    [SerializeField]
    GameObject[] notCreative;

    private void Awake()
    {
        foreach (var item in creative)
        {
            item.SetActive(MySingleton.isPremium);
        }
        foreach (var item in notCreative)
        {
            item.SetActive(!MySingleton.isPremium);
        }
    }
}
