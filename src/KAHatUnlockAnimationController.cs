/*
 * Drives the hat reveal and unlock animations on a UI panel. TriggerReveal shows the next locked
 * hat and its unlock score. Public callbacks then chain the steps: OnRevealVisible unlocks the hat
 * when the current score reaches it and plays the unlock clip. OnUnlockComplete plays the
 * unlock-hide clip, and OnUnlockHideComplete reveals the following hat. IsRaycastLocationValid
 * lets this object catch UI raycasts only while captureInput is set.
 */
using UnityEngine;
using DORVEZA;
using DORVEZA.Extensions.GameObject_;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

[RequireComponent(typeof(Animator))]
public class KAHatUnlockAnimationController : MonoBehaviour, ICanvasRaycastFilter
{
	private static readonly string k_Animation_Reveal = "HatReveal";
	private static readonly string k_Animation_Hide = "HatHide";
	private static readonly string k_Animation_Unlock = "HatUnlock";
	private static readonly string k_Animation_UnlockHide = "HatUnlockHide";

	private int UILayer
	{
		get
		{
			// Looks up the UI layer once; the nullable field records whether the value has been
			// cached yet.
			if(_uiLayer == null) { _uiLayer = LayerMask.NameToLayer("UI"); }
			return _uiLayer.Value;
		}
	}
	
	[Header("Containers")]
	public Transform hatParent;

	[Header("UI")]
	public Text unlockNumberLabel;
	public Text noNextHatLabel;
	
	KAHatUnlockData nextUnlockHatData;

	bool captureInput;

	int? _uiLayer;

	Animator _animator;
	public Animator m_animator
	{
		get
		{
			if(_animator == null) { _animator = GetComponent<Animator>(); }
			return _animator;
		}
	}

	public void OnRevealVisible()
	{
		if(nextUnlockHatData != null)
		{
			Debug.LogFormat ("OnRevealVisible - Is score higher than unlock score? {0} >= {1} ? == {2}",
				KAStats.CurrentScore,
				nextUnlockHatData.score,
				KAStats.CurrentScore > nextUnlockHatData.score
			);

			// Uses >=, so a score exactly equal to the hat's score unlocks it; for example, a
			// score of 30 unlocks the 30-point hat.
			if(KAStats.CurrentScore >= nextUnlockHatData.score)
			{
				nextUnlockHatData.IsUnlocked = true;
				KAEventManager.TriggerOnHatUnlocked();

				// GOOGLE PLAY - Send complete update
				string achievementID = nextUnlockHatData.m_GooglePlayAchievementID;
				// Reports the hat's achievement as 100 percent complete through Unity's Social
				// API; the callback only logs the outcome.
				Social.ReportProgress(
					achievementID,
					100.0d,
					(bool success) => {
						Debug.LogFormat ("Google play report progress for id {0}, success: {1}", achievementID, success);
					});

				TriggerUnlock();
			}
		}
	}

	public void OnUnlockFullsize()
	{

	}

	public void OnUnlockComplete()
	{
		TriggerUnlockHide();
	}

	public void OnUnlockHideFlash()
	{

	}

	public void OnUnlockHideComplete()
	{
		TriggerUnlockHideComplete();
	}

	public void OnHideComplete()
	{
		TriggerHideComplete();
	}

	public void TriggerReveal()
	{
		hatParent.gameObject.RemoveAllChildren(0.0f);
		
		nextUnlockHatData = KAHatUnlockManager.GetNextUnlockableHatData ();
		if(nextUnlockHatData != null)
		{
			// captureInput is set only when the current score already reaches the shown hat, which
			// is exactly when OnRevealVisible will unlock it.
			if(nextUnlockHatData.score <= KAStats.CurrentScore)
			{
				captureInput = true;
			}

			GameObject hatPrefab = nextUnlockHatData.GetPrefab ();
			GameObject instHat = Instantiate<GameObject>(hatPrefab);
			instHat.SetLayer(UILayer);

			var instHatTransform = instHat.transform;
			instHatTransform.parent = hatParent;
			instHatTransform.localPosition = Vector3.zero;
			// Copies the prefab's own rotation as the local rotation, so the hat keeps its
			// authored angle under hatParent.
			instHatTransform.localRotation = hatPrefab.transform.rotation;
			instHatTransform.localScale = Vector3.one;

			unlockNumberLabel.text = DORVEZANumber.FormattedNumberString(nextUnlockHatData.score);

			noNextHatLabel.enabled = false;
			m_animator.enabled = true;
			m_animator.Play(k_Animation_Reveal);
		}
		else
		{
			// No locked hat remains, so the score label is cleared and the no-next-hat label is
			// shown instead.
			unlockNumberLabel.text = string.Empty;
			noNextHatLabel.enabled = true;
		}
	}

	public void TriggerUnlock()
	{
		m_animator.Play(k_Animation_Unlock);
	}

	public void TriggerUnlockHide()
	{
		m_animator.Play(k_Animation_UnlockHide);
	}

	void TriggerUnlockHideComplete()
	{
		captureInput = false;
		// The previous hat is now marked unlocked, so this reveal picks the next locked one or
		// shows the no-next-hat label.
		TriggerReveal();
	}

	public void TriggerHide()
	{
		m_animator.Play(k_Animation_Hide);
	}

	void TriggerHideComplete ()
	{
		m_animator.enabled = false;
		captureInput = false;
	}

	void Awake()
	{
		m_animator.enabled = false;
	}

	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		return captureInput;
	}
}
