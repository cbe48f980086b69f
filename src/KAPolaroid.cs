/*
 * The photo in the end screen's share polaroid. It shows the share image as soon as
 * KAShareImageSceneManager has finished rendering it; Reset blanks the photo for the next round.
 */
using UnityEngine;
using UnityEngine.UI;

public class KAPolaroid : MonoBehaviour {

	public RawImage photo;

	void Awake() {
		KAShareImageSceneManager.OnShareImageProcessingComplete += HandleOnShareImageProcessingComplete;
	}

	void OnDestroy() {
		KAShareImageSceneManager.OnShareImageProcessingComplete -= HandleOnShareImageProcessingComplete;
	}

	void HandleOnShareImageProcessingComplete(Texture2D texture) {
		photo.texture = texture;
		photo.enabled = true;
	}

	public void Reset() {
		photo.texture = null;
		photo.enabled = false;
	}
}
