// Stand-in for the ObjectPool plug-in (ObjectPoolExtensions: CreatePool / Spawn / Recycle).
// Real pooling: Spawn reuses an inactive instance of the prefab or clones the prefab, places it
// and activates it; Recycle deactivates an instance and makes it free again.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	private class Pool
	{
		public readonly GameObject prefab;
		// Free instances, oldest first.
		public readonly List<GameObject> free = new List<GameObject>();

		public Pool(GameObject prefab)
		{
			this.prefab = prefab;
		}
	}

	// Pools by prefab, and the pool each instance came from.
	private static readonly Dictionary<GameObject, Pool> _pools = new Dictionary<GameObject, Pool>();
	private static readonly Dictionary<GameObject, Pool> _owners = new Dictionary<GameObject, Pool>();

	/// <summary>Makes an empty pool for the prefab (nothing is made ahead).</summary>
	public static void CreatePool<T>(this T prefab) where T : Component
	{
		if (prefab == null)
		{
			Debug.LogError("ObjectPool: CreatePool of a null prefab");
			return;
		}
		GetPool(prefab.gameObject);
	}

	public static void CreatePool(this GameObject prefab)
	{
		if (prefab == null)
		{
			Debug.LogError("ObjectPool: CreatePool of a null prefab");
			return;
		}
		GetPool(prefab);
	}

	/// <summary>A free instance of the prefab (else a new clone), placed, turned and active.</summary>
	public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		if (prefab == null)
		{
			Debug.LogError("ObjectPool: Spawn of a null prefab");
			return null;
		}
		GameObject instance = SpawnObject(prefab.gameObject, position, rotation);
		return instance != null ? instance.GetComponent<T>() : null;
	}

	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
	{
		return Spawn(prefab, position, prefab != null ? prefab.transform.rotation : Quaternion.identity);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (prefab == null)
		{
			Debug.LogError("ObjectPool: Spawn of a null prefab");
			return null;
		}
		return SpawnObject(prefab, position, rotation);
	}

	public static GameObject Spawn(this GameObject prefab, Vector3 position)
	{
		return Spawn(prefab, position, prefab != null ? prefab.transform.rotation : Quaternion.identity);
	}

	/// <summary>Back to its pool (deactivated), or destroyed if it came from none.</summary>
	public static void Recycle<T>(this T obj) where T : Component
	{
		if (obj == null)
		{
			return;
		}
		Recycle(obj.gameObject);
	}

	public static void Recycle(this GameObject obj)
	{
		if (obj == null)
		{
			return;
		}
		Pool pool;
		if (!_owners.TryGetValue(obj, out pool))
		{
			Object.Destroy(obj);
			return;
		}
		if (pool.free.Contains(obj))
		{
			// Already recycled.
			return;
		}
		// Marked free before it goes inactive, so a Recycle from its OnDisable does nothing.
		pool.free.Add(obj);
		obj.SetActive(false);
	}

	/// <summary>Host hook: forgets every pool (the scene's reset drops the objects themselves).</summary>
	public static void Clear()
	{
		_pools.Clear();
		_owners.Clear();
	}

	private static Pool GetPool(GameObject prefab)
	{
		Pool pool;
		if (!_pools.TryGetValue(prefab, out pool))
		{
			pool = new Pool(prefab);
			_pools[prefab] = pool;
		}
		return pool;
	}

	private static GameObject SpawnObject(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		Pool pool = GetPool(prefab);
		while (pool.free.Count > 0)
		{
			GameObject instance = pool.free[0];
			pool.free.RemoveAt(0);
			if (instance == null)
			{
				// Destroyed while free.
				_owners.Remove(instance);
				continue;
			}
			Transform t = instance.transform;
			t.position = position;
			t.rotation = rotation;
			instance.SetActive(true);
			return instance;
		}
		GameObject clone = Object.Instantiate(prefab, position, rotation) as GameObject;
		if (clone == null)
		{
			Debug.LogError("ObjectPool: could not clone " + prefab.name);
			return null;
		}
		_owners[clone] = pool;
		clone.SetActive(true);
		return clone;
	}
}
