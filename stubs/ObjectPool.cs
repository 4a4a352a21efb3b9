// Stand-in for the ObjectPool plug-in (ObjectPoolExtensions: CreatePool / Spawn / Recycle).
// Real pooling: Spawn reuses an inactive instance of the prefab or clones the prefab, places it
// and activates it; Recycle deactivates an instance and makes it free again.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPoolExtensions
{
	// The free instances of each prefab (oldest first), and the free list each instance came from.
	private static readonly Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();
	private static readonly Dictionary<GameObject, List<GameObject>> _owners = new Dictionary<GameObject, List<GameObject>>();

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

	/// <summary>A free instance of the prefab (else a new clone), placed, turned and active.</summary>
	public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		if (prefab == null)
		{
			Debug.LogError("ObjectPool: Spawn of a null prefab");
			return null;
		}
		return SpawnObject(prefab.gameObject, position, rotation).GetComponent<T>();
	}

	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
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
		GameObject go = obj.gameObject;
		List<GameObject> free;
		if (!_owners.TryGetValue(go, out free))
		{
			Object.Destroy(go);
			return;
		}
		if (free.Contains(go))
		{
			// Already recycled.
			return;
		}
		// Marked free before it goes inactive, so a Recycle from its OnDisable does nothing.
		free.Add(go);
		go.SetActive(false);
	}

	private static List<GameObject> GetPool(GameObject prefab)
	{
		List<GameObject> free;
		if (!_pools.TryGetValue(prefab, out free))
		{
			free = new List<GameObject>();
			_pools[prefab] = free;
		}
		return free;
	}

	private static GameObject SpawnObject(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<GameObject> free = GetPool(prefab);
		while (free.Count > 0)
		{
			GameObject instance = free[0];
			free.RemoveAt(0);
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
		GameObject clone = (GameObject)Object.Instantiate(prefab, position, rotation);
		_owners[clone] = free;
		clone.SetActive(true);
		return clone;
	}
}
