using UnityEngine;

public class DebugSceneChanger : MonoBehaviour {

	public int levelId = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 1) {
			Application.LoadLevel(levelId);
		}
	}
}
