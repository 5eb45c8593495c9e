using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools prefab clones by their Resources path. Spawning takes a free (inactive) clone, or the one
/// spawned longest ago when all are out.
/// </summary>
public class OObjectMgr : Singleton<OObjectMgr>
{
	// Each list is kept in spawn order: the clone spawned longest ago comes first.
	Dictionary<string, List<GameObject>> m_pools = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// Loads the prefab at path and keeps count inactive clones of it under the root GameObject
	/// named rootName, made if the scene has none.
	/// </summary>
	public void AddNewObject(string path, int count, string rootName)
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("OObjectMgr :: No prefab at " + path);
			return;
		}

		GameObject root = GameObject.Find(rootName);
		if (root == null)
		{
			root = new GameObject(rootName);
		}

		List<GameObject> pool;
		if (!m_pools.TryGetValue(path, out pool))
		{
			pool = new List<GameObject>();
			m_pools.Add(path, pool);
		}

		for (int i = 0; i < count; i++)
		{
			GameObject clone = Instantiate(prefab);
			clone.transform.parent = root.transform;
			clone.SetActive(false);
			pool.Add(clone);
		}
	}

	/// <summary>
	/// Places a clone at pos, keeping the clone's own z.
	/// </summary>
	public GameObject Spawn2D(string path, Vector2 pos)
	{
		GameObject clone = Take(path);
		if (clone == null)
			return null;

		clone.transform.position = new Vector3(pos.x, pos.y, clone.transform.position.z);
		clone.SetActive(true);
		return clone;
	}

	public GameObject Spawn3D(string path, Vector3 pos)
	{
		GameObject clone = Take(path);
		if (clone == null)
			return null;

		clone.transform.position = pos;
		clone.SetActive(true);
		return clone;
	}

	public void ResetAll()
	{
		foreach (List<GameObject> pool in m_pools.Values)
		{
			foreach (GameObject clone in pool)
			{
				clone.SetActive(false);
			}
		}
	}

	GameObject Take(string path)
	{
		List<GameObject> pool;
		if (!m_pools.TryGetValue(path, out pool) || pool.Count == 0)
		{
			Debug.LogError("OObjectMgr :: No objects added for " + path);
			return null;
		}

		GameObject clone = pool[0];
		foreach (GameObject candidate in pool)
		{
			if (!candidate.activeSelf)
			{
				clone = candidate;
				break;
			}
		}

		// The clone moves to the end of the list, as the one spawned last.
		pool.Remove(clone);
		pool.Add(clone);
		return clone;
	}
}
