/*
 * Spawns a pooled creep at this spot, parents it under the spot and hands it over inactive. A
 * creep's Destroy calls Respawn to replace it after a delay.
 */
using UnityEngine;
using System.Collections;

public class CreepSpawnSpot : MonoBehaviour {
	public GameObject[] creepsPrefabs;
	public GameObject thisSpotPrefab;
	GameObject creep;
	int ran;

	public bool isRandomize = true;
	void Start () {
		SpotStart();
	}


	void SpotStart(){


		// With isRandomize set, the spot's prefab is drawn from creepsPrefabs once and then reused
		// for every respawn.
		if (isRandomize) {
			thisSpotPrefab = creepsPrefabs[UnityEngine.Random.Range(0,creepsPrefabs.Length)];
			StartCoroutine(respawnCreepForTime(UnityEngine.Random.Range(0f,0),thisSpotPrefab));
		} else {	
			StartCoroutine(respawnCreepForTime(UnityEngine.Random.Range(0f,0),thisSpotPrefab));
		}
	}

	public void Respawn(int delay){
		StartCoroutine(respawnCreepForTime(delay,thisSpotPrefab));
	}

	public IEnumerator respawnCreepForTime(float delay,GameObject prefab){
		yield return new WaitForSeconds(delay);

		if (prefab != null) {
			// Any previous creep is returned to the pool before the new one spawns.
			if (creep != null) {
				SmartPool.Instance.Despawn(creep);
			}
			creep = SmartPool.Instance.Spawn(prefab, transform.position+new Vector3(UnityEngine.Random.Range(0f,2f),0,UnityEngine.Random.Range(0f,2f)), Quaternion.identity);
			if (creep != null){
				// Parenting lets the creep find this spot through GetComponentInParent. The creep
				// also gets a random yaw and a 0 to 2 unit offset on x and z, and starts
				// deactivated.
				creep.transform.SetParent(transform);
				creep.transform.Rotate(0,UnityEngine.Random.rotation.eulerAngles.y,0);
				creep.GetComponent<NavMeshAgent>().enabled = true;
				if (creep.GetComponent<CreepController>()){
					creep.GetComponent<CreepController>().SetActiveCreep(false);
				}
			} else {
				Debug.LogError(creep + " "+ creep);
			}
		} else {
			Debug.LogError("respawnCreepForTime"+prefab);
		}
	}
}
