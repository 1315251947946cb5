/*
 * Marks an instance of a DynamicPrefabPool. PrefabName is the pool's name (DynamicPrefabPool.Awake
 * sets it on the pool's template, and the instances are copies of it), so DynamicPoolManager
 * finds the pool that an instance goes back to.
 */
using UnityEngine;

public class DynamicPoolObject : MonoBehaviour
{
	public string PrefabName;

	public void OnSpawn()
	{
		gameObject.SetActive(true);
	}

	// Handed out still inactive: the caller activates it once it is placed.
	public void OnSpawnWaitActive()
	{
	}

	public void OnDespawn()
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
		if (Global.DynamicPoolMgr != null && transform.parent != Global.DynamicPoolMgr.BaseTransform)
		{
			transform.parent = Global.DynamicPoolMgr.BaseTransform;
		}
	}
}
