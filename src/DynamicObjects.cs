/*
 * Gathers runtime objects under the shared DynamicObjects instance by reparenting their
 * transforms; every Add overload funnels into the Transform one.
 */
using UnityEngine;

public class DynamicObjects : PersistentInstance<DynamicObjects> {
	public static void Add(MonoBehaviour newMonoBehaviour){
		Add(newMonoBehaviour.gameObject);
	}
	
	public static void Add(Rigidbody newRigidbody){
		Add(newRigidbody.gameObject);
	}
	
	public static void Add(GameObject newGameObject){
		Add(newGameObject.transform);
	}
	
	public static void Add(Transform transform){ 
		// With no instance, the object is moved to the scene root instead.
		if(Instance == null){
			transform.parent = null;
		}else{
			transform.parent = Instance.transform;
		}
	}
}
