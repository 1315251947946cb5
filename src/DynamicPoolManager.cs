/*
 * Holds the DynamicPrefabPools by name. PreloadFromDeco makes one pool `deco_model_{n}` for each tile
 * step n of a theme from the model file list; Spawn and Despawn go through the pool of that name;
 * Update polls every pool (culling, release of idle pools).
 */
using System.Collections.Generic;
using UnityEngine;

public class DynamicPoolManager : MonoBehaviour
{
	public delegate void AsyncCallback(GameObject go);

	private Dictionary<string, DynamicPrefabPool> m_Pools = new Dictionary<string, DynamicPrefabPool>();
	private List<DynamicPrefabPool> m_PoolList = new List<DynamicPrefabPool>();

	public Transform BaseTransform { get; private set; }

	void Awake()
	{
		Global.DynamicPoolMgr = this;
		BaseTransform = transform;
	}

	void OnDestroy()
	{
		if (Global.DynamicPoolMgr == this)
		{
			Global.DynamicPoolMgr = null;
		}
	}

	void Update()
	{
		// backwards: Poll may remove its own pool
		for (int i = m_PoolList.Count - 1; i >= 0; i--)
		{
			m_PoolList[i].Poll();
		}
	}

	public void PreloadFromDeco(int thema)
	{
		SThemaInfo? themaInfo = Global.DataMgr.GetThemaInfo(thema);
		if (themaInfo.HasValue == false)
		{
			Debug.LogErrorFormat("PreloadFromDeco: no thema {0}", thema);
			return;
		}

		int modelId = GlobalValue.GetThemaModelId(thema);
		for (int n = 0; n < themaInfo.Value.Max; n++)
		{
			CreatePool(string.Format("deco_model_{0}", n), (int)ERESOURCE_PATH.ERESOURCE_PATH_PREFABS_MAPOBJECT, modelId + n);
		}
	}

	void CreatePool(string poolName, int poolType, int fileId)
	{
		DynamicPrefabPool pool;
		if (m_Pools.TryGetValue(poolName, out pool))
		{
			if (pool.PoolType == poolType && pool.FileID == fileId)
			{
				pool.PreloadPoolTime();
				return;
			}
			RemovePool(pool);
		}

		string fileName = Global.DataMgr.GetModelFileName(fileId);
		GameObject prefab = string.IsNullOrEmpty(fileName) ? null : Global.ResMgr.Load((ERESOURCE_PATH)poolType, fileName) as GameObject;
		if (prefab == null)
		{
			Debug.LogErrorFormat("DynamicPoolManager: no model {0} ({1})", fileId, fileName);
			return;
		}

		// An inactive copy named after the pool is the template: its instances start inactive and
		// carry the pool's name in their DynamicPoolObject.
		GameObject template = Instantiate(prefab);
		template.SetActive(false);
		template.name = poolName;
		template.transform.parent = BaseTransform;
		DynamicPoolObject poolObject = template.GetComponent<DynamicPoolObject>();
		if (poolObject == null)
		{
			poolObject = template.AddComponent<DynamicPoolObject>();
		}

		pool = new DynamicPrefabPool
		{
			PrefabName = poolName, PoolType = poolType, FileID = fileId, Prefab = poolObject,
		};
		pool.Awake(BaseTransform);
		pool.PreloadPoolTime();
		m_Pools.Add(poolName, pool);
		m_PoolList.Add(pool);
	}

	public GameObject Spawn(string name)
	{
		DynamicPrefabPool pool;
		if (!m_Pools.TryGetValue(name, out pool))
		{
			Debug.LogErrorFormat("DynamicPoolManager.Spawn: no pool {0}", name);
			return null;
		}
		return pool.Spawn();
	}

	public void Despawn(GameObject go)
	{
		if (go == null)
		{
			return;
		}

		DynamicPoolObject poolObject = go.GetComponent<DynamicPoolObject>();
		DynamicPrefabPool pool;
		if (poolObject == null || !m_Pools.TryGetValue(poolObject.PrefabName, out pool))
		{
			// its pool is gone
			Destroy(go);
			return;
		}
		pool.Despawn(go);
	}

	public void RemovePool(int poolType, int fileId)
	{
		DynamicPrefabPool pool = m_PoolList.Find(p => p.PoolType == poolType && p.FileID == fileId);
		if (pool != null)
		{
			RemovePool(pool);
		}
	}

	void RemovePool(DynamicPrefabPool pool)
	{
		pool.DestroyAll();
		Destroy(pool.Prefab.gameObject);
		m_Pools.Remove(pool.PrefabName);
		m_PoolList.Remove(pool);
	}

	public void ForceDelete()
	{
		for (int i = m_PoolList.Count - 1; i >= 0; i--)
		{
			RemovePool(m_PoolList[i]);
		}
	}
}
