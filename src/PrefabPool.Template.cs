using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// must implement IEnumerable (for foreach)
public class PrefabPool<T> : IEnumerable, IPrefabPool, IEnumerable<T> where T : Component { 
	private T prefab; 	
	private List<T>	pool; 	
	private List<T>	inUse;

	private int		currentIndex;
	private int		capacity;
	private int		createdCount;
	
	private bool	lazyInit;	// if false, create all instances on start.

	private Transform customParent;


	private bool _behaviourBased = false;
	private bool? _isBehaviour = null; // is the generic type a IBehaviour or not

	private bool isStatic = false; // If true, PrefabPool will NEVER destroy objects

	public PrefabPool(T prefab, 
		              int capacity = 10, 
					  bool lazyInit  = false, 
					  int lazyPreloadCount = 0, 
					  Transform customParent = null,
					  bool IsBehaviourBased = false,
					  bool isStatic = false)
	{ 
		this.prefab = prefab;
		this.capacity = capacity;
		this.lazyInit = lazyInit;
		this.customParent = customParent;
		this.BehaviourBased = IsBehaviourBased;
		this.isStatic = isStatic;

		pool = new List<T>(this.capacity);
		inUse = new List<T>();

		if(!lazyInit){
			PopulatePool();
		}else{
			if(lazyPreloadCount > 0){
				// custom ratio
				PopulatePool(Mathf.Clamp(lazyPreloadCount, 0, capacity));
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator(){
		return PoolEnumerator();
	}

	bool HasCustomParent{
		get{return customParent != null; }
	}

	/// <summary>
	/// If the pooled objects are IBehaviours, objects will SetActive(false) 
	/// instead of being destroyed.
	/// </summary>
	public bool BehaviourBased{
		get{ return _behaviourBased && IsBehaviour; }
		set{ if(value == true) _behaviourBased = IsBehaviour;
			 else _behaviourBased = false; }
	}

	// Checks if the component is a IBehaviour
	bool IsBehaviour{
		get{
			if(!_isBehaviour.HasValue) _isBehaviour = prefab is IBehaviour;
			return _isBehaviour.Value;
		}
	}

	public int Count{
		get{ return pool==null ? 0 : pool.Count; }
	}

	public bool IsStatic{
		get{ return isStatic; }
	}

	public string ToString(){
		return string.Format("PrefabPool<{0}>( Prefab: {1}, Count: {2} )", prefab.GetType().ToString(), prefab, Count);
	}

	// Prepopulates the pool object list up to the capacity.
	void PopulatePool(){
		PopulatePool(capacity);
	}
	
	// Creates n instances and deactivates them.    n < capacity
	void PopulatePool(int n){
		for(int i = 0, max = n; i < max; i ++ ){
			pool.Add(CreateNewInstance());
		}
	}

	void SetInstanceEnabled(T instance, bool enabled){
		if(!BehaviourBased){
			instance.gameObject.SetActive(enabled);
		}else{
			(instance as IBehaviour).Enabled = enabled;
		}
	}

	// Creates and returns a new instance.
	T CreateNewInstance(){

		if(prefab == null){ Debug.LogError("PREFAB IS NULL!!!!!"); return null; }
		
		T instance = MonoBehaviour.Instantiate(prefab);
		// deactivates instance.
		SetInstanceEnabled(instance, false);
		instance.gameObject.name = prefab.name + " [" + createdCount + "]";

		// assign pool reference 
		PrefabPoolHelper poolHelper = instance.gameObject.GetComponent<PrefabPoolHelper>();
		if(poolHelper == null){ 
			poolHelper = instance.gameObject.AddComponent<PrefabPoolHelper>();
		}
		poolHelper.SetPool(this);

		// dont destroy on load
		if(IsStatic){
			MonoBehaviour.DontDestroyOnLoad(instance);
		}

		AppendChildToParent(instance.gameObject); // !! hardcoded container

		createdCount ++;

		return instance;
	}

	void AppendChildToParent(GameObject childObject){
		if(HasCustomParent){
			childObject.transform.SetParent(customParent);
		}else{
			DynamicObjects.Add(childObject); // ! hardcoded
		}
	}

	// Retrieves or creates a new Instance.
	public T GetInstance(){
		return GetInstance(Vector3.zero);
	}

	public T GetInstance(Vector3 position){
		return GetInstance(position, Quaternion.identity);
	}

	public T GetInstance(Vector3 position, Quaternion rotation){
		// checks inactive instance; creates if necessary    
		T instance;

		if(pool.Count == 0){
			if(lazyInit && createdCount < capacity){
				instance = CreateNewInstance();
				inUse.Add(instance);
			}else{
				instance = null;
				Debug.LogWarning("Pool capacity exceeded: " + prefab.name);
				return null;
			}
		}else{
			instance = pool[0];
			
			if(instance == null){
				Debug.Log("stored null instance..");
			}

			inUse.Add(instance);
			pool.RemoveAt(0);
		}
		
		if(instance == null){
			Debug.LogError(string.Format("PrefabPool[{0}] has null instance", prefab.name));
			return null;
		}

		// transform
		instance.transform.position = position;
		instance.transform.rotation = rotation;

		// activate instance
		SetInstanceEnabled(instance, true);

		// call to OnSpawn for new activated instance.
		instance.SendMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);

		return instance;
	}

	public GameObject GetGameObject(){
		T instance = GetInstance();
		return instance==null ? null : instance.gameObject;
	}
	
	public GameObject GetGameObject(Vector3 position){
		T instance = GetInstance(position);
		return instance==null ? null : instance.gameObject;
	}

	public GameObject GetGameObject(Vector3 position, Quaternion rotation){
		T instance = GetInstance(position, rotation);
		return instance==null ? null : instance.gameObject;
	}



	public void RemoveInstance(T instance){
		if(instance == null){
			Debug.LogError("REMOVE INSTANCE NULL");
		}
		instance.SendMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);
		
		pool.Add(instance);
		if(inUse.Contains(instance)){
			inUse.Remove(instance);
		}
		// deactivate
		SetInstanceEnabled(instance, false);
		AppendChildToParent(instance.gameObject); 
	}

	public void RemoveGameObject(GameObject removeObject){
		T component = removeObject.GetComponent<T>();
		if(component != null){
			RemoveInstance(component);
		}
	}
	
	// Destroys all instances in the pool object list
	public void Clear(){
		foreach(T instance in pool){
			MonoBehaviour.Destroy(instance.gameObject);
		}	
		pool.Clear();
	}

	// BULK REMOVE instances from use
	public void Repool(){
		int i = 0;
		while(inUse.Count > i){
			
			if(inUse[i] != null){
				Debug.Log("repool - " + inUse[i].name);
				RemoveInstance(inUse[i]);
			}else{
				i++;
			}
		}
	}

	public IEnumerator<T> GetEnumerator(){
		return new PrefabPoolEnumerator<T>(pool);
	}

	IEnumerator PoolEnumerator(){
		return this.GetEnumerator();   // Calling the generic one above
	}
	
}
