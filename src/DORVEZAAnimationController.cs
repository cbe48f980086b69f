/*
 * Plays a UI animation made of the slide animations under it: Play turns its object on and
 * starts each GLTUIAnimation in its children from the beginning.
 */
using UnityEngine;
using DORVEZA.UI;

public class DORVEZAAnimationController : MonoBehaviour
{
	public void Play()
	{
		gameObject.SetActive(true);

		foreach (GLTUIAnimation animation in GetComponentsInChildren<GLTUIAnimation>())
		{
			animation.SetProgress(0f);
			animation.Play();
		}
	}
}
