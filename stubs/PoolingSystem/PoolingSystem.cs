// Stand-in for the Pooling System asset: hands out inactive pooled copies of the prefabs listed in
// the scene, by prefab name, and takes objects back instead of destroying them.
using System.Collections.Generic;
using UnityEngine;

public class PoolingSystem : MonoBehaviour
{
	public static PoolingSystem Instance;
	// The prefabs the pool copies, set in the scene as the asset's inspector list.
	public List<GameObject> prefabs = new List<GameObject>();
	readonly List<GameObject> pooled = new List<GameObject>();

	void Awake() { Instance = this; }

	public GameObject InstantiateAPS(string prefabName, Vector3 position, Quaternion rotation)
	{
		pooled.RemoveAll(o => o == null);
		GameObject go = pooled.Find(o => o.name == prefabName);
		if (go == null) {
			GameObject prefab = prefabs.Find(p => p != null && p.name == prefabName);
			if (prefab == null) return null;
			go = (GameObject)Instantiate(prefab, position, rotation);
			go.name = prefabName;
			return go;
		}
		pooled.Remove(go);
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		return go;
	}

	public static void DestroyAPS(GameObject obj)
	{
		if (!obj.activeSelf) return;
		obj.SetActive(false);
		Instance.pooled.Add(obj);
	}
}
