/*
 * Animates a block of UI in: Run restarts every GLTUIAnimation under it from the beginning.
 */
using UnityEngine;
using DORVEZA.UI;

public class DORVEZAComponentAnimator : MonoBehaviour
{
	public void Run()
	{
		foreach (GLTUIAnimation animation in GetComponentsInChildren<GLTUIAnimation>())
		{
			animation.SetProgress(0f);
			animation.Play();
		}
	}
}
