/*
 * Shows the best unlocked hat for its match type as a child object, and reloads it on game start
 * and on each hat unlock. A newly loaded hat starts hidden; callers reveal it through SetVisible.
 */
using UnityEngine;
using DORVEZA.Extensions.GameObject_;

public class KAHat : MonoBehaviour 
{
	// Editor fields
	public CHMatchType type;

	// Fields
	private Renderer[] renderers;

	public void SetVisible(bool isVisible) {
		// With no hat loaded, renderers is null and the call does nothing.
		if (renderers != null) {
			foreach (Renderer r in renderers) {
				if(r != null) {
					r.enabled = isVisible;
				}
			}
		}
	}

	public void LoadHat() {
		gameObject.RemoveAllChildren();

		KAHatUnlockData data = KAHatUnlockManager.GetBestUnlockedForType(type);
		Debug.LogFormat("Hat data for type [{0}] = {1}", type, data);

		if (data != null) {
			AttachHat(data);

			// Collected after the hat is attached, so the list covers the new hat plus any
			// renderers on this object itself.
			renderers = GetComponentsInChildren<Renderer>();

			SetVisible(false);
		}
		else {
			renderers = null;
		}
	}

	private void AttachHat(KAHatUnlockData hatData) {
        GameObject prefab = hatData.GetPrefab();

		GameObject newHat = Object.Instantiate(prefab);
		Transform newHatTransform = newHat.transform;

		// The parent is set first so that the stored position and rotation below are applied
		// relative to this transform.
		newHatTransform.parent = this.transform;

		newHatTransform.localPosition = hatData.Position;
		newHatTransform.localRotation = hatData.Rotation;
		newHatTransform.localScale = Vector3.one;
	}

	void Awake() {
		DORVEZAGameEventManager.GameStart += HandleGameStart;
		KAEventManager.OnHatUnlocked += HandleOnHatUnlocked;
	}

	void OnDestroy() {
		DORVEZAGameEventManager.GameStart -= HandleGameStart;
		KAEventManager.OnHatUnlocked -= HandleOnHatUnlocked;
	}

	void HandleOnHatUnlocked ()
	{
		LoadHat();
	}

	void HandleGameStart ()
	{
		LoadHat();
	}
}
