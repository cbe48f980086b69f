/* Stand-in for the Unity engine: Animator and its clips. Nothing is drawn; it keeps the state
 * playing on each layer, which GetCurrentAnimatorStateInfo answers through AnimatorStateInfo.IsName.
 * The host gives it what the editor's animator controller held: the clip each state plays (its
 * length and its events) and the state it enters when enabled. Each frame, after Update, the playing clips move on by the frame's
 * time (scaled, or unscaled for UnscaledTime) and each event the clip passes is sent to the
 * animator's object like SendMessage. */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public struct AnimatorStateInfo {
		internal string stateName;
		internal float normalized;

		/// Whether this is the named state (a bare state name or "Layer.State").
		public bool IsName(string name) {
			if (stateName == null || name == null) {
				return false;
			}
			return name == stateName || name.EndsWith("." + stateName, StringComparison.Ordinal);
		}
	}

	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	/// A moment of a clip: the method sent to the animator's object when the clip passes time.
	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	/// A clip of the editor's animator controller: how long it runs, whether it starts again at its
	/// end, and its events.
	public class AnimationClip : Object {
		public float length = 1f;
		public bool isLooping;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class Animator : Behaviour {
		public float speed { get; set; } = 1f;

		/// The clip of each state, by the state's name (the host's copy of the animator controller).
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		/// The state entered whenever the animator is enabled (none: it waits for Play).
		public string defaultState;
		public AnimatorUpdateMode updateMode;

		[NonSerialized]
		Dictionary<int, AnimatorStateInfo> played = new Dictionary<int, AnimatorStateInfo>();

		/// Records stateName as the state of the layer (-1 means the base layer, 0).
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			played[Math.Max(layer, 0)] = new AnimatorStateInfo {
				stateName = stateName,
				normalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime
			};
		}

		// Enters the default state from its start, as the animator does each time it is enabled.
		internal void Restart() {
			if (defaultState != null) {
				Play(defaultState, 0, 0f);
			}
		}

		// Moves the playing clips on by one frame's time and sends the events they pass, in order.
		internal void Advance() {
			float step = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			foreach (int layer in new List<int>(played.Keys)) {
				AnimatorStateInfo info = played[layer];
				if (!clips.TryGetValue(info.stateName, out AnimationClip clip) || clip.length <= 0f || step <= 0f) {
					continue;
				}
				float from = info.normalized * clip.length, to = clip.isLooping ? from + step : Math.Min(from + step, clip.length);
				info.normalized = to / clip.length;
				played[layer] = info;
				List<(float at, string function)> passed = new List<(float, string)>();
				float loop = clip.isLooping ? (float)Math.Floor(from / clip.length) * clip.length : 0f;
				foreach (AnimationEvent animationEvent in clip.events) {
					for (float at = loop + animationEvent.time; at <= to; at += clip.length) {
						if (at > from || at == 0f && from == 0f) {
							passed.Add((at, animationEvent.functionName));
						}
						if (!clip.isLooping) {
							break;
						}
					}
				}
				foreach ((float at, string function) in passed.OrderBy(e => e.at)) {
					gameObject.SendMessage(function);
					if (Object.IsNull(this) || !isActiveAndEnabled || played[layer].stateName != info.stateName) {
						break;
					}
				}
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return played.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo();
		}
	}
}
