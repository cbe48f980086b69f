/*
 * Static registry mapping string identifiers to pools, plus a Destroy that routes by component: an
 * object carrying a PrefabPoolHelper is handed back to its pool after the delay, and any other
 * object is destroyed by Unity.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PrefabPool{
	
	private static Dictionary<string, IPrefabPool> poolRegistry = new Dictionary<string, IPrefabPool>();

	public static void RegisterPool(IPrefabPool pool, string idenfifier){
		// Dictionary.Add throws on a duplicate identifier, so a pool must be unregistered before
		// its identifier is reused.
		poolRegistry.Add(idenfifier, pool);
	}

	public static IPrefabPool GetPool(string identifier){
		if(poolRegistry.ContainsKey(identifier)){
			return poolRegistry[identifier];
		}
		return null;
	}

	public static void UnregisterPool(string identifier){
		if(poolRegistry.ContainsKey(identifier)){
			poolRegistry.Remove(identifier);
		}
	}
	
	public static void Destroy(Component component, float delay=0f){
		Destroy(component.gameObject, delay);
	}

	public static void Destroy(GameObject gameObject, float delay=0f){
		PrefabPoolHelper prefabPoolHelper = gameObject.GetComponent<PrefabPoolHelper>();
		if(prefabPoolHelper == null){
			MonoBehaviour.Destroy(gameObject, delay);
		}else{
			prefabPoolHelper.Destroy(delay);
		}
	}
}
