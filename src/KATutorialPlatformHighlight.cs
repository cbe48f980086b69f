/*
 * Destroys its own game object when the tutorial-complete event fires, and unsubscribes when
 * destroyed.
 */
using UnityEngine;
public class KATutorialPlatformHighlight : MonoBehaviour
{
	private void Start()
	{
		CHGameManager.OnTutorialComplete += HandleOnTutorialComplete;
	}

	private void OnDestroy()
	{
		CHGameManager.OnTutorialComplete -= HandleOnTutorialComplete;
	}

	private void HandleOnTutorialComplete()
	{
		Object.Destroy(base.gameObject);
	}
}
