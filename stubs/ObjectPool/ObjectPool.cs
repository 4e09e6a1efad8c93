// Stand-in for the ObjectPool asset: per-prefab pools of inactive copies, Spawn to take one
// (or make a new one), Recycle to put it back.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static readonly Dictionary<Component, List<Component>> pools = new Dictionary<Component, List<Component>>();
	static readonly Dictionary<Component, Component> spawned = new Dictionary<Component, Component>();

	// Fills the prefab's pool up to count inactive copies.
	public static void CreatePool<T>(T prefab, int count) where T : Component
	{
		List<Component> pool = Pool(prefab);
		while (pool.Count < count) {
			Component c = Copy(prefab);
			c.gameObject.SetActive(false);
			pool.Add(c);
		}
	}

	public static T Spawn<T>(T prefab) where T : Component
	{
		List<Component> pool = Pool(prefab);
		Component c;
		if (pool.Count > 0) { c = pool[0]; pool.RemoveAt(0); c.gameObject.SetActive(true); }
		else c = Copy(prefab);
		spawned[c] = prefab;
		return (T)c;
	}

	// Back to its prefab's pool, inactive; an object the pool did not spawn is destroyed.
	public static void Recycle<T>(this T obj) where T : Component
	{
		Component prefab;
		if (!spawned.TryGetValue(obj, out prefab)) { Object.Destroy(obj.gameObject); return; }
		spawned.Remove(obj);
		obj.gameObject.SetActive(false);
		pools[prefab].Add(obj);
	}

	static List<Component> Pool(Component prefab)
	{
		List<Component> pool;
		if (!pools.TryGetValue(prefab, out pool)) pools[prefab] = pool = new List<Component>();
		pool.RemoveAll(c => c == null);
		return pool;
	}

	static T Copy<T>(T prefab) where T : Component
	{
		GameObject go = (GameObject)Object.Instantiate(prefab.gameObject);
		return go.GetComponent<T>();
	}
}
