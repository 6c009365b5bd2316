/*
 * Creates one empty GameObject on the frame after creat becomes true.
 */
using UnityEngine;

public class GoCreat :MonoBehaviour{

	bool creat;

	void Update(){
		if (creat) {
			creat = false;
			GameObject go = new GameObject();
		}
	}
}
