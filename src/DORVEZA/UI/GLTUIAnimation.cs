/*
 * Slides a UI widget by a fixed offset over time and can also blend it between saved
 * AnimationState snapshots. Play, Pause and Stop drive an unscaled timer in Update. The timer,
 * minus delay and divided by duration, gives a 0–1 progress, which SetProgress eases into an
 * anchored position between the start position and the start plus the translate offset. Screen
 * show and hide hooks play or reset the slide, and Animate adds and configures the component from
 * code.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DORVEZA.UI
{
	[ExecuteInEditMode]
	public class GLTUIAnimation : GLUIWidget
	{
		public bool playOnAwake = true;
		public Vector2 translate = Vector2.zero;

		public float startScale = 1;
		public float endScale = 1;

		public DORVEZAEasing easing = DORVEZAEasing.Linear;
		public float duration = 1;

		public List<AnimationState> states = new List<AnimationState>();

		/// <summary>
		/// If -1 use Initial, else use index into of states
		/// </summary>
		[HideInInspector]
		public int activeAnimationStateIndex = -1;

		/// <summary>
		/// Active state is initial state if index == -1, else it is the index into the states
		/// Returns null if no states
		/// </summary>
		public AnimationState ActiveAnimationState
		{
			get
			{
				if (activeAnimationStateIndex == -1)
				{
					return InitialAnimationState;
				}
				else if (activeAnimationStateIndex >= 0 && activeAnimationStateIndex < states.Count)
				{
					return states[activeAnimationStateIndex];
				}
				else
				{
					return null;
				}
			}
		}

		AnimationState _initialAnimationState;
		/// <summary>
		/// Re-captured from the widget on every read, so it always mirrors the widget's current
		/// position, color and scale, not the values at Start.
		/// </summary>
		AnimationState InitialAnimationState
		{
			get
			{
				SetupInitialAnimationState();
				return _initialAnimationState;
			}
		}

		Vector2 startPosition = Vector2.zero;

		public float AnimationProgress
		{
			get
			{
				// Outside play mode the inspector slider is the progress. In play mode, with delay
				// 0.5 and duration 2, a timer of 1.5 gives 0.5, a timer still inside the delay
				// gives a negative value clamped to 0, and a timer past 2.5 clamps to 1.
				if (!Application.isPlaying) return animationProgress;
				else if (duration <= 0 || animationTimer <= 0) return 0;
				return Mathf.Clamp01((animationTimer - delay) / duration);
			}
		}

		bool isPlaying;
		float animationTimer;

		Vector3[] _rectCorners;
		Vector3[] rectCorners
		{
			get
			{
				if (_rectCorners == null)
				{
					// GetWorldCorners fills exactly four corners, so the array is created with
					// four slots before the first fill.
					_rectCorners = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
					UpdateRectTransformBounds();
				}
				return _rectCorners;
			}
		}

		[Range(0f, 1f)]
		public float animationProgress;
		public bool reverse;
		public bool loop;
		public float delay;

		int rectCornerIndex;

		Quaternion _cacheRect_rotation = Quaternion.identity;
		Vector3 _cacheRect_position = Vector3.zero;
		Vector2 _cacheRect_anchoredPosition = Vector2.zero;
		Vector2 _cacheRect_sizeDelta = Vector2.zero;

		float EasedAnimationProgress
		{
			get
			{
				// When not reversed, the ease is applied to 1 - progress, so the curve is read
				// from the far end of the slide.
				return DORVEZAEase.Ease(easing, reverse ? AnimationProgress : 1 - AnimationProgress);
			}
		}

		Vector2 AnimationMoveAmount
		{
			get
			{
				// Maps the world point one translate away from the widget into its local space,
				// giving the offset in local units; the cast drops z.
				return (Vector2)transform.InverseTransformPoint(transform.position + (Vector3)translate);
			}
		}

		Vector2 StartPosition
		{
			get {
				// In play mode the slide is anchored to the position captured in Setup, so
				// repeated SetProgress calls do not drift; in the editor it follows wherever the
				// rect currently sits.
				if (Application.isPlaying)
					return startPosition;
				else
					return rectTransform.anchoredPosition;
			}
		}

		#region Programmatic Animation Controls
		public void Play()
		{
			animationTimer = 0;
			isPlaying = true;
		}

		public void Stop()
		{
			animationTimer = 0;
			isPlaying = false;
		}

		public void Pause()
		{
			isPlaying = false;
		}
		#endregion Programmatic Animation Controls

		bool AnimationIsComplete
		{
			get
			{
				// True once the timer has run past delay plus duration, for example at 2.5 seconds
				// with delay 0.5 and duration 2.
				return animationTimer - delay >= duration;
			}
		}

		#region Private Methods
		AnimationState _cacheLerpAnimationState = new AnimationState();

		void SetupInitialAnimationState()
		{
			if (_initialAnimationState == null)
			{
				_initialAnimationState = new AnimationState(this, "initial");
			}
			else
			{
				_initialAnimationState.SetWidget(this);
			}

			if (_cacheLerpAnimationState == null)
			{
				_cacheLerpAnimationState = new AnimationState();
			}
		}

		void UpdateRectTransformBounds()
		{
			if (_rectCorners != null)
			{
				// Refills only after the lazy getter has created the array; a shorter array is
				// replaced so GetWorldCorners gets its four slots.
				if (_rectCorners.Length < 4)
				{
					_rectCorners = new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
				}
				rectTransform.GetWorldCorners(_rectCorners);
			}
		}

		bool RectTransformIsDirty()
		{
			return !(rectTransform.position == _cacheRect_position &&
				rectTransform.localRotation == _cacheRect_rotation &&
				rectTransform.anchoredPosition == _cacheRect_anchoredPosition &&
				rectTransform.sizeDelta == _cacheRect_sizeDelta);
		}

		void UpdateCacheRectTransform()
		{
			_cacheRect_position = rectTransform.position;
			_cacheRect_rotation = rectTransform.localRotation;
			_cacheRect_sizeDelta = rectTransform.sizeDelta;
			_cacheRect_anchoredPosition = rectTransform.anchoredPosition;
		}

		void Start()
		{
			SetupInitialAnimationState();
			Setup();
		}

		void Setup()
		{
			if (Application.isPlaying)
			{
				startPosition = rectTransform.anchoredPosition;

				// With playOnAwake the widget is only placed at progress 0 here; timed playback
				// starts when Play is called, as OnScreenShow does.
				if (playOnAwake)
				{
					SetProgress(0);
				}
			}
		}

		public void SetAnimationState(AnimationState animationState)
		{
			color = animationState.color;
			SetScale(animationState.scale);
			SetPosition(animationState.position);
		}

		public void ApplyAnimationState(AnimationState targetState, float progress01)
		{
			// Blends from the freshly re-captured current state, so repeated calls start from
			// wherever the previous call left the widget.
			ApplyAnimationState(InitialAnimationState, targetState, progress01);
		}

		public void ApplyAnimationState(AnimationState fromState, AnimationState targetState, float progress01)
		{
			AnimationState.Lerp(ref _cacheLerpAnimationState, fromState, targetState, progress01);

			SetAnimationState(_cacheLerpAnimationState);
		}

		public void OnScreenShow()
		{
			// While the application is in the background, the slide jumps to progress 1 instead of
			// playing.
			if (DORVEZAApplication.InBackground && playOnAwake)
			{
				SetProgress(1);
			}
			else
			{
				if (playOnAwake)
				{
					Play();
				}
			}
		}

		public void OnScreenHide()
		{
			if (playOnAwake)
			{
				SetProgress(0);
			}
		}
		#endregion Private Methods

		void Update()
		{
			if (!Application.isPlaying && RectTransformIsDirty())
			{
				UpdateCacheRectTransform();
				UpdateRectTransformBounds();
			}

			if (isPlaying)
			{
				// Unscaled time keeps the animation running while Time.timeScale is 0.
				animationTimer += Time.unscaledDeltaTime;
				animationProgress = AnimationProgress;

				if (Application.isPlaying) {
					SetProgress(AnimationProgress);
				}

				// A looping animation restarts at timer 0 and waits out the delay again; otherwise
				// Stop resets the timer, so AnimationProgress reports 0.
				if (AnimationIsComplete)
				{
					if (loop)
					{
						Play();
					}
					else
					{
						Stop();
					}
				}
			}
		}

		public void SetProgress(float progress01)
		{
			// Only the position moves; scale and color change only through SetAnimationState.
			SetPosition(GetPositionWithProgress(progress01));
		}

		Vector3 GetPositionWithProgress(float progress01)
		{
			// For example, when not reversed, progress 0.25 passes Ease(easing, 0.75) to the Lerp
			// between StartPosition and StartPosition plus AnimationMoveAmount.
			return DORVEZAMath.Lerp(StartPosition, StartPosition + AnimationMoveAmount, GetEasedAnimationProgress(progress01));
		}

		float GetEasedAnimationProgress(float progress01)
		{
			return DORVEZAEase.Ease(easing, reverse ? progress01 : 1 - progress01);
		}

		void SetPosition(Vector3 position)
		{
			rectTransform.anchoredPosition = position;
		}

		void SetScale(float scale)
		{
			SetScale(Vector3.one * scale);
		}

		void SetScale(Vector3 scale)
		{
			rectTransform.localScale = scale;
		}

		void OnDrawGizmosSelected()
		{
		}

		#region Gizmos
		void DrawGizmos()
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawLine(rectTransform.position, rectTransform.position + (Vector3)translate);

			// The start and end outlines swap colors with reverse, and the magenta outline marks
			// the current eased progress along translate.
			DrawGizmoBoundingRect(reverse ? Color.yellow : Color.red);
			DrawGizmoBoundingRect(reverse ? Color.red : Color.yellow, translate);
			DrawGizmoBoundingRect(Color.magenta, translate * EasedAnimationProgress);
		}

		void DrawGizmoBoundingRect(Color color, Vector2? offset = null)
		{
			if (offset == null) offset = Vector2.zero;

			Gizmos.color = color;

			if (rectCorners != null)
			{

				DrawGizmoBoundingRectLine(color, offset.Value, 0, 1);
				DrawGizmoBoundingRectLine(color, offset.Value, 1, 2);
				DrawGizmoBoundingRectLine(color, offset.Value, 2, 3);
				DrawGizmoBoundingRectLine(color, offset.Value, 3, 0);
				DrawGizmoBoundingRectLine(color, offset.Value, 0, 2);
				DrawGizmoBoundingRectLine(color, offset.Value, 3, 1);

			}
		}

		void DrawGizmoBoundingRectLine(Color color, Vector2 offset, int index1, int index2)
		{
			if (index1 < rectCorners.Length &&
				index2 < rectCorners.Length)
			{
				Gizmos.DrawLine(rectCorners[index1] + (Vector3)offset,
					rectCorners[index2] + (Vector3)offset);
			}
		}
		#endregion Gizmos

		public static GLTUIAnimation Animate(GameObject target, float duration = 1f, Vector2 moveAmount = default(Vector2), DORVEZAEasing easing = DORVEZAEasing.Linear, bool playOnAwake = true, bool reverse = false, float delay = 0)
		{
			// The fields are set after AddComponent returns, and Start runs later, before the
			// first Update, so Setup sees these values.
			GLTUIAnimation animation = target.AddComponent<GLTUIAnimation>();

			animation.duration = duration;
			animation.translate = moveAmount;
			animation.easing = easing;
			animation.playOnAwake = playOnAwake;
			animation.reverse = reverse;
			animation.delay = delay;

			return animation;
		}
	}
}
