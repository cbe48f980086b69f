using UnityEngine;
using System.Collections;

// sits on every instantiated prefab object in a PrefabPool
public class PrefabPoolHelper : MonoBehaviour
{
	// PrefabPool is a class so this variable has reference behaviour
	public IPrefabPool poolReference;

	public void SetPool(IPrefabPool pool){
		poolReference = pool;
		
		if(poolReference.IsStatic){
			CHGameManager.OnPreGameQuit += HandleOnPreGameQuit;
		}
	}

	void HandleOnPreGameQuit(){
		PrefabPool.Destroy(this, 0f);
	}

	public void Destroy(float delay = 0f){
		if(delay > 0f){
			StartCoroutine(DestroyWithDelay(delay));
		}else{
			if(poolReference != null){
				poolReference.RemoveGameObject(this.gameObject);
			}else{
				Debug.LogError(string.Format("PrefabPoolHelper: '{0}' has no poolReference -- cannot delete.", this.gameObject));
			}
		}
	}

	// Called before destroyal via Destroy(float delay)
	IEnumerator DestroyWithDelay(float delay){
		yield return new WaitForSeconds(delay);
		Destroy(0f);
	}

	void OnDestroy(){
		// static prefab objects will HAVE to destroy on application quit manually
		if(poolReference != null && poolReference.IsStatic){
			CHGameManager.OnPreGameQuit -= HandleOnPreGameQuit;
			Debug.LogError("Destroyed prefab object - " + this.name);
		}
	}
}
