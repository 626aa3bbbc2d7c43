using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named pools of copies of a prefab. Each pool keeps its dead instances inactive under a holder
/// object of the pool's name; retrieving revives a dead one, or adds a new copy when all are alive.
/// </summary>
public class PoolManager
{
	private class Pool
	{
		public GameObject holder;
		public GameObject prefab;
		public List<PoolInstance> instances = new List<PoolInstance>();
	}

	private readonly Dictionary<string, Pool> poolList = new Dictionary<string, Pool>();

	public void createPool(string poolName, GameObject prefab, int count)
	{
		Pool pool = new Pool();
		pool.holder = new GameObject(poolName);
		pool.prefab = prefab;
		poolList[poolName] = pool;

		for (int i = 0; i < count; i++)
		{
			addInstance(pool);
		}
	}

	/// <summary>
	/// The instance comes back alive and active, still parented to the pool's holder.
	/// </summary>
	public PoolInstance retrievePoolInstance(string poolName)
	{
		Pool pool = poolList[poolName];

		PoolInstance poolInstance = null;
		for (int i = 0; i < pool.instances.Count; i++)
		{
			if (!pool.instances[i].isAlive)
			{
				poolInstance = pool.instances[i];
				break;
			}
		}

		if (poolInstance == null)
		{
			poolInstance = addInstance(pool);
		}

		poolInstance.revive();
		return poolInstance;
	}

	/// <summary>
	/// Destroys every pool with its instances, alive or dead.
	/// </summary>
	public void clearPoolList()
	{
		foreach (Pool pool in poolList.Values)
		{
			for (int i = 0; i < pool.instances.Count; i++)
			{
				if (pool.instances[i] != null)
				{
					Object.Destroy(pool.instances[i].gameObject);
				}
			}
			Object.Destroy(pool.holder);
		}
		poolList.Clear();
	}

	/// <summary>
	/// The copy starts dead: init kills it, which deactivates it under the holder.
	/// </summary>
	private PoolInstance addInstance(Pool pool)
	{
		GameObject copy = Object.Instantiate(pool.prefab);
		PoolInstance poolInstance = copy.GetComponent<PoolInstance>();
		if (poolInstance == null)
		{
			poolInstance = copy.AddComponent<PoolInstance>();
		}
		poolInstance.init(pool.holder);

		pool.instances.Add(poolInstance);
		return poolInstance;
	}
}
