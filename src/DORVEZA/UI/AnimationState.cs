/*
 * Holds one saved look of a UI widget (anchored position, scale and color, each with its own easing)
 * and blends two such looks by a progress value. A state is captured from a GLUIWidget through
 * SetWidget, and GLTUIAnimation passes pairs of states through Lerp to move a widget between them.
 */
using UnityEngine;

namespace DORVEZA.UI
{
	[System.Serializable]
	public class AnimationState
	{
		#region Static Animation State Functions
		static AnimationState _cacheLerpAnimationState;
		static AnimationState cacheLerpAnimationState
		{
			get
			{
				if (_cacheLerpAnimationState == null)
				{
					_cacheLerpAnimationState = new AnimationState();
				}
				return _cacheLerpAnimationState;
			}
			set {
				_cacheLerpAnimationState = value;
			}
		}

		/// <summary>
		/// WARNING: Returns a static reference, don't store result!
		/// </summary>
		public static AnimationState Lerp(AnimationState fromState, AnimationState toState, float progress)
		{
			AnimationState result = cacheLerpAnimationState;
			Lerp(ref result, fromState, toState, progress);
			return cacheLerpAnimationState;
		}

		/// <summary>
		/// Writes into lerpState in place. Each channel takes its easing from toState only, so at
		/// progress 0.5 the position uses Ease(toState.positionEasing, 0.5) whatever fromState's
		/// easing is.
		/// </summary>
		public static void Lerp(ref AnimationState lerpState, AnimationState fromState, AnimationState toState, float progress)
		{
			lerpState.color = DORVEZAColor.Lerp(fromState.color, toState.color, DORVEZAEase.Ease(toState.colorEasing, progress));
			lerpState.position = DORVEZAMath.Lerp(fromState.position, toState.position, DORVEZAEase.Ease(toState.positionEasing, progress));
			lerpState.scale = DORVEZAMath.Lerp(fromState.scale, toState.scale, DORVEZAEase.Ease(toState.scaleEasing, progress));
		}
		#endregion Static Animation State Functions

		public string name = string.Empty;
		public Vector3 position = Vector3.zero;
		public Vector3 scale = Vector3.one;
		public Color color = Color.white;
		public DORVEZAEasing positionEasing = DORVEZAEasing.Linear;
		public DORVEZAEasing scaleEasing = DORVEZAEasing.Linear;
		public DORVEZAEasing colorEasing = DORVEZAEasing.Linear;

		public AnimationState()
		{
			this.color = Color.white;
			this.scale = Vector3.one;
			this.position = Vector3.zero;

			this.positionEasing = this.scaleEasing = this.colorEasing = DORVEZAEasing.Linear;
		}

		public AnimationState(GLUIWidget widget, string Name)
		{
			name = Name;
			SetWidget(widget);
		}

		public void SetWidget(GLUIWidget widget)
		{
			// Takes the anchored position, which GLTUIAnimation writes back as the anchored position.
			position = widget.rectTransform.anchoredPosition;
			color = widget.color;
			scale = widget.scale;
		}
	}
}
