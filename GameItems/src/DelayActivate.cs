/*
 * Enables the assigned Behaviour once, delay seconds after Start, through Unity's Invoke by method
 * name.
 */
using UnityEngine;

    public class DelayActivate : MonoBehaviour
    {
		[SerializeField]
		private float delay;

		[SerializeField]
		private Behaviour beh;

		void Start() 
		{ 
            Invoke("Activate", delay);
		}

        void Activate()
        {
            beh.enabled = true;
        }
		
		
    }
