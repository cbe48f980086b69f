/*
 * Keeps the tutorial animation only when the bool stored under enableKey is true, which defaults
 * to false. Otherwise the whole object is destroyed in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class KATutorialUIAnimation : MonoBehaviour
{
	public Animator animator;
	public string enableKey = "__lorritra_";

	void Awake()
	{
		var enableAnimation = DORVEZABasicData.GetBool(enableKey, false);

		if (enableAnimation)
		{
			animator.enabled = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
