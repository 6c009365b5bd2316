/*
 * Component whose Start and Update hooks are empty, so it does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImagePulse : MonoBehaviour {

	void Start(){}

	void Update () {

	}
}
