/*
 * Creates one menPrefab at this object's position and rotation.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour
{
	[SerializeField]
	GameObject menPrefab;
	bool isMen;

	void Awake()
	{
		Instantiate(menPrefab, transform.position, transform.rotation);
	}
}
