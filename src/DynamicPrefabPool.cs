/*
 * Keeps a stack of idle instances of one prefab. Awake creates PreAlloc of them, and pops create
 * more when the stack is empty. Spawn calls pop an instance and run its activation hook. Despawn
 * checks the prefab name and pushes the instance back. SpawnCount counts the instances handed out.
 * Poll, called repeatedly, removes an idle pool through the manager and destroys surplus
 * instances.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DynamicPrefabPool
{

	public bool isDestroyOnLoad;
	public string PrefabName;
	public int PoolType;
	public int FileID;
	
	public DynamicPoolObject Prefab;
	
	//pool config
	public int PreAlloc = 8;		//pre-allocation amount
	public int AllocBlock = 1;	//allocation by each block amount
	
	public bool HardLimit = false;	//하드 리미트
	public int Limit = 8;	//limit to allocation
	
	public bool Cull = false;	
	public int CullAbove = 8;
	public float CullDelay = 10;
	
	public float PoolReleaseTime = 0;
	
	//private pool, and spawn count
	private Stack<GameObject> Pool;
	private int SpawnCount;
	public int GetSpawnCount{ get{ return SpawnCount;}}
	
	private float TimeOfLastPoolReleaseTime = float.MinValue;
	private float TimeOfLastCull = float.MinValue;
	
	
	public int PoolCnt { 
		get{ 
			if (Pool != null) 
				return Pool.Count;
			else
				return 0;
		}
	}


	public void Awake(Transform parent){

		// Despawn compares against this name, so only instances carrying the same name are taken
		// back.
		Prefab.PrefabName = Prefab.gameObject.name;
		
		// preallocate prefabs
		Pool = new Stack<GameObject>(PreAlloc);
		Allocate(PreAlloc , parent);
	}
	
	// allocates a number of GameObjects and adds them to the pool
	private void Allocate(int count, Transform parent = null) {
		// 하드 리미트 검사
		if(HardLimit && Pool.Count + count > Limit) {
			// Clamps to the free room: with Limit 8 and 6 stored, a request for 4 creates only 2.
			count = Limit - Pool.Count;
		}
		
		for (int i = 0; i < count; i++){
			var go = Object.Instantiate(Prefab.gameObject);
			if(null != parent)
				go.transform.parent = parent;

			Pool.Push(go);
		}
	}
	
	// pops a GameObject off the pool
	public GameObject Pop() {
		// SpawnCount counts instances currently handed out; at the limit callers get null and must
		// handle it.
		if (HardLimit && SpawnCount >= Limit) {
			return null;
		}

		if( PoolReleaseTime != 0 ) {
			// Each pop restarts the idle timer that Poll checks before removing the pool.
			TimeOfLastPoolReleaseTime = Time.time;
		}
			
		if (Pool.Count > 0) {
			SpawnCount++;
			return Pool.Pop();
		}

		// When the stack is empty, creates AllocBlock new instances under the manager's base
		// transform and retries.
		Allocate(AllocBlock , Global.DynamicPoolMgr.BaseTransform);		
		return Pop();
	}

	// pushes a GameObject onto the pool
	public void Push(GameObject go) {
		// 하드 리미트 검사
		if(HardLimit && Pool.Count >= Limit) {
			return;
		}
		
		// Clamped at zero so pushing an instance that was never popped cannot drive the count
		// negative.
		SpawnCount = Mathf.Max(SpawnCount - 1, 0);
	
		Pool.Push(go);
		
		
	}
	
	public bool Poll(){

		if (Pool == null) {
			return false;
		}

		if( PoolReleaseTime != 0 ) {
			if( SpawnCount == 0 ) {
				// The timer starts at float.MinValue, so a pool never popped or preloaded is
				// removed on its first Poll, and PreloadPoolTime starts the timer to prevent that.
				// With a release time of 30 and a last pop at 100, removal happens once Time.time
				// passes 130.
				if( Time.time > (TimeOfLastPoolReleaseTime + PoolReleaseTime) ) {
					Global.DynamicPoolMgr.RemovePool(this.PoolType, this.FileID);
				}
			}
		}

		if(!Cull || Pool.Count <= CullAbove){
			return false;
		}
		
		// Culling runs at most once per CullDelay seconds; the first check passes at once since
		// TimeOfLastCull starts at float.MinValue.
		if (Time.time > TimeOfLastCull + CullDelay){
			TimeOfLastCull = Time.time;
			for (int i = Pool.Count; i > CullAbove; i--){
				Object.Destroy(Pool.Pop());				
			}
		}
		
		return false;
	}

	// pops an object off the pool, and spawn calls an activation function in the object and returns the object
	public GameObject Spawn() {
		var go = Pop();
		if (null != go ) {
			go.GetComponent<DynamicPoolObject>().OnSpawn();
		}

		return go;
	}
	
	public GameObject SpawnWaitActive() {
		var go = Pop();
		if (null != go ) {
			go.GetComponent<DynamicPoolObject>().OnSpawnWaitActive();
		}
		
		return go;
	}

	public void PreloadPoolTime()
	{
		if ( PoolReleaseTime != 0 ) 
		{
			TimeOfLastPoolReleaseTime = Time.time;
		}
	}
	
	// EX --------
	public GameObject SpawnEX() {
		GameObject go = PopAsync();
		if (go != null) {
			go.GetComponent<DynamicPoolObject>().OnSpawn();
		}
		
		return go;
	}
	
	public void AsyncSpawn(DynamicPoolManager.AsyncCallback callback) {
		GameObject go = PopAsync();		
		if (go != null) {
			go.GetComponent<DynamicPoolObject>().OnSpawn();
		}
		callback(go);
	}
	
	/// <summary>
	/// Same as Pop except that an empty stack grows by one instance rather than by AllocBlock.
	/// </summary>
	public GameObject PopAsync() {
		if (HardLimit && SpawnCount >= Limit) {
			return null;
		}
		
		if( PoolReleaseTime != 0 ) {
			TimeOfLastPoolReleaseTime = Time.time;
		}
		
		if (Pool.Count > 0) {
			SpawnCount++;			
			return Pool.Pop();
		}
		
		Allocate(1, Global.DynamicPoolMgr.BaseTransform);
		return PopAsync();
	}
	// EX end --------
	
	public void Despawn(GameObject go)
	{
		DynamicPoolObject obj = go.GetComponent<DynamicPoolObject>();
        if (obj == null || obj.PrefabName != Prefab.PrefabName)
		{
			return;
		}

		obj.OnDespawn();
		Push(go);
	}
	
	// destroys all the elements in this pool
	public void DestroyAll() 
	{
		if (Pool == null) 
		{
			return;
		}

		int count = Pool.Count;
		for (int i = count; i > 0 ; i--) 
		{
			Object.Destroy(Pool.Pop());
		}
	}
}
