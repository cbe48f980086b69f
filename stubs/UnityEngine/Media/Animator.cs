/* Stand-in for the Unity engine: Animator. Nothing is animated and no animation events are sent; it
 * keeps the parameters set by name (bools, floats, integers, triggers) and the state last played on
 * each layer, which GetCurrentAnimatorStateInfo answers through AnimatorStateInfo.IsName. */
using System;
using System.Collections.Generic;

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

		public float normalizedTime {
			get { return normalized; }
		}
	}

	public class Animator : Behaviour {
		public float speed { get; set; } = 1f;

		[NonSerialized]
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized]
		Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized]
		Dictionary<string, int> integers = new Dictionary<string, int>();
		[NonSerialized]
		Dictionary<int, AnimatorStateInfo> played = new Dictionary<int, AnimatorStateInfo>();

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool(string name) {
			return bools.TryGetValue(name, out bool value) && value;
		}

		public void SetFloat(string name, float value) {
			floats[name] = value;
		}

		public float GetFloat(string name) {
			return floats.TryGetValue(name, out float value) ? value : 0f;
		}

		public void SetInteger(string name, int value) {
			integers[name] = value;
		}

		public int GetInteger(string name) {
			return integers.TryGetValue(name, out int value) ? value : 0;
		}

		public void SetTrigger(string name) {
			bools[name] = true;
		}

		public void ResetTrigger(string name) {
			bools[name] = false;
		}

		/// Records stateName as the state of the layer (-1 means the base layer, 0).
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			played[Math.Max(layer, 0)] = new AnimatorStateInfo {
				stateName = stateName,
				normalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime
			};
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return played.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo();
		}
	}
}
