/*
 * Wraps a GameObject, looks up component T on first access, caches the result and converts
 * implicitly to T.
 */
using UnityEngine;

public class CachedComponent<T> where T : Component
{
	private GameObject gameObject;

    public CachedComponent(GameObject gameObject)
	{
		this.gameObject = gameObject;
	}
	
	private bool _componentChecked = false;
	private T _component;
	public T component{
		get{
			// The checked flag prevents repeated GetComponent calls when T is missing, so a T
			// added later is never found.
			if(_component == null && !_componentChecked){
				_component = gameObject.GetComponent<T>();
				_componentChecked = true;
			}
			return _component;
		}
	}

    public bool? HasComponent
    {
        get
        {
            // null until the first lookup; after that, whether T was found.
            return _componentChecked ? (_component != null) : (bool?)null;
        }
    }
	
	public static implicit operator T(CachedComponent<T> cc)
	{
		return cc.component;
	}
}
