/*
 * Ticking getInteractable, in edit or play mode, makes the next Update fill inter with this
 * GameObject's Interactable components and log each one.
 */
using UnityEngine;
using GameItems;

[ExecuteInEditMode]
public class GetInteractable : MonoBehaviour
{
    [SerializeField]
    private Interactable[] inter; 

    [SerializeField]
    private bool getInteractable;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(getInteractable)
        {
            // Cleared before collecting so each tick of the box runs the collection only once.
            getInteractable = false; 
            GetInter();
        }
	}

    private void GetInter()
    {
        inter = GetComponents<Interactable>();
        foreach(Interactable i in inter)
        {
            Debug.Log(i);
        }
    }
}
