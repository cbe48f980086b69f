/*
 * A base class that runs OnScreenUpdate at Start and, in the editor outside play mode, on every
 * OnGUI event.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenTransform : MonoBehaviour {
	
	void Start(){
		OnScreenUpdate();
	}
	
	void OnGUI(){
		if(Application.isEditor && !Application.isPlaying) OnScreenUpdate();
	}
	
	protected virtual void OnScreenUpdate(){
		
	}
}
