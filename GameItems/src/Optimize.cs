using UnityEngine;

/// <summary>
/// Runs in the editor as well: ticking O unloads unused assets once and then resets itself, so it
/// acts like a button.
/// </summary>
[ExecuteInEditMode]
public class Optimize : MonoBehaviour {



    [SerializeField]
    private bool O = false;


	// Update is called once per frame
	void Update ()
    {
        if(O)
        {
            O = false;
            Resources.UnloadUnusedAssets();
        }

	}
}
