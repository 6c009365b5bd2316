using UnityEngine;


#if UNITY_EDITOR
#endif

[ExecuteInEditMode]
public class GrassGenerator : MonoBehaviour {

	[SerializeField]
	bool GENERATE;

	[SerializeField]
	bool SetParent;

	[SerializeField]
	GameObject[] UsualGrass;

	[SerializeField]
	GameObject[] flowers;

	[SerializeField]
	GameObject[] DryGrass;
	[SerializeField]
	GameObject[] DesertSrass;

	[SerializeField]
	float densityPerMeter;
	[SerializeField]
	Vector3 terrainSize;

	[SerializeField]
	Vector2 range;

	GameObject go;

	public Vector3 randomPossition  {
		get {
			return terrainSize / 2 + Random.insideUnitSphere * terrainSize.z / 2 + Vector3.up * terrainSize.y / 2;
		}
	}

	[SerializeField]
	string Tag = "Terrain";

	void Generation(GameObject[] prefabs, float maxNum) {
		
		for (int i = 0; i < maxNum; i++) {
			RaycastHit[] hits = Physics.RaycastAll (randomPossition, -Vector3.up);
			foreach (RaycastHit hit in hits) {
				if (hit.transform.tag == Tag) {
					if (hit.point.y < range.y) {
						if (hit.point.y > range.x) {
							GameObject clone = SmartPool.Instance.Spawn(prefabs[Random.Range(0,prefabs.Length)], hit.point, Quaternion.identity);
							clone.transform.up = Vector3.Normalize ((hit.normal + Vector3.up));
							clone.transform.rotation *= Quaternion.Euler (0, Random.Range (0, 360), 0);
							if (SetParent)
								clone.transform.SetParent (hit.transform);
							else clone.transform.SetParent (go.transform);

						}
					}
				}


			}
		}
	}
}
