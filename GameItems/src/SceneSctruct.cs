/*
 * Serializable pairing of a scene name with a position.
 */
using UnityEngine;
using System;

[System.Serializable]
public struct SceneSctruct {
	public Vector3 coords;
	public string name;
}
