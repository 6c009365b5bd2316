/*
 * On Start, loads the scene named in the inspector on top of the current one.
 */
using UnityEngine;

public class LoadAdditiveAtStart : MonoBehaviour
{

    [SerializeField]
    private string Name;

    private void Start()
    {
        Application.LoadLevelAdditive(Name);
    }
}
