/*
 * Pool of the fixed prefabs under "Prefabs/" (the boards, FX_eff, main_base_up). Spawn hands out an
 * idle instance of that name, or a new one, active; Despawn deactivates an instance and keeps it
 * under BaseTransform for the next Spawn of its name.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
	private Dictionary<string, Stack<GameObject>> m_Pools = new Dictionary<string, Stack<GameObject>>();

	public Transform BaseTransform { get; private set; }

	void Awake()
	{
		Global.PoolMgr = this;
		BaseTransform = transform;
	}

	void OnDestroy()
	{
		if (Global.PoolMgr == this)
		{
			Global.PoolMgr = null;
		}
	}

	public GameObject Spawn(string name)
	{
		GameObject go = null;
		Stack<GameObject> pool;
		if (m_Pools.TryGetValue(name, out pool))
		{
			// skips instances destroyed while they were pooled
			while (go == null && pool.Count > 0)
			{
				go = pool.Pop();
			}
		}

		if (go == null)
		{
			GameObject prefab = Global.ResMgr.Load(ERESOURCE_PATH.ERESOURCE_PATH_PREFABS, name) as GameObject;
			if (prefab == null)
			{
				Debug.LogErrorFormat("PoolManager.Spawn: no prefab {0}", name);
				return null;
			}
			go = Instantiate(prefab);
			go.name = name;	// Despawn pools by name
			go.transform.parent = BaseTransform;
		}

		go.SetActive(true);
		return go;
	}

	public void Despawn(GameObject go)
	{
		if (go == null)
		{
			return;
		}

		if (go.activeSelf)
		{
			go.SetActive(false);
		}
		if (go.transform.parent != BaseTransform)
		{
			go.transform.parent = BaseTransform;
		}

		Stack<GameObject> pool;
		if (!m_Pools.TryGetValue(go.name, out pool))
		{
			pool = new Stack<GameObject>();
			m_Pools.Add(go.name, pool);
		}
		if (!pool.Contains(go))
		{
			pool.Push(go);
		}
	}
}
