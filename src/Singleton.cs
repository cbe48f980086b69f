/*
 * Gives each MonoBehaviour type T lazy access to one scene instance: Instance finds it with
 * FindObjectOfType on first read, caches it and warns if none exists.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	protected static T instance;
	
	public static T Instance{
		get{
			if(instance == null){
				instance = GetInstance();
				if(instance == null){
					Debug.LogWarning("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
				}
			}
			return instance;
		}
	}
	
	public static bool Exists{
		get{
			// Searches without caching or warning.
			return instance != null || GetInstance() != null;
		}
	}
	
	private static T GetInstance(){
		if(instance == null){
			return (T)FindObjectOfType(typeof(T));
		}
		return instance;
	}
}
