/* Stand-in for the Unity engine: AudioSource, AudioClip and AudioListener. Nothing is heard; a
 * source keeps its settings and a play position that runs on unscaled game time while it plays
 * (a clip that does not loop ends after its length). A source that becomes active
 * and enabled plays its clip if playOnAwake is set, and stops when it is disabled or deactivated.
 * A blank clip (from Resources) lasts one second. */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class AudioClip : Object {
		float lengthValue = 1f;

		AudioClip() {
		}

		/// Length of the clip in seconds.
		public float length {
			get { return lengthValue; }
		}
	}

	public class AudioListener : Behaviour {
		static float volumeValue = 1f;

		static AudioListener() {
			Engine.Resetting += () => volumeValue = 1f;
		}

		/// The master volume, 0 to 1.
		public static float volume {
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}
	}

	public class AudioSource : Behaviour {
		static readonly List<AudioSource> live = new List<AudioSource>();

		AudioClip clipValue;
		float volumeValue = 1f;

		public bool loop;
		public bool playOnAwake = true;

		// Play state: a source plays from `since` (unscaled time), having been at `offset` seconds
		// of its clip then; while paused or stopped the position is `offset`.
		[NonSerialized]
		bool playing;
		[NonSerialized]
		bool paused;
		[NonSerialized]
		float offset;
		[NonSerialized]
		float since;
		[NonSerialized]
		bool seenActive;
		// Unscaled time at which the last one-shot ends.
		[NonSerialized]
		float oneShotEnd;

		static AudioSource() {
			Engine.FixedStep += SyncAll;
			Engine.Resetting += live.Clear;
		}

		public AudioSource() {
			live.Add(this);
		}

		static void SyncAll() {
			foreach (AudioSource source in live.ToArray()) {
				if (IsNull(source)) {
					live.Remove(source);
				} else {
					source.Sync();
				}
			}
		}

		static float Now {
			get { return Time.unscaledTime; }
		}

		// Starts a playOnAwake source once it is active and enabled, and stops a source that is no longer.
		void Sync() {
			bool active = awakened && !IsNull(this) && ownerObject != null && !ownerObject.isAsset && isActiveAndEnabled;
			if (active == seenActive) {
				return;
			}
			seenActive = active;
			if (active) {
				if (playOnAwake && clipValue != null && !playing) {
					Begin();
				}
			} else {
				Stop();
			}
		}

		void Begin() {
			playing = true;
			paused = false;
			offset = 0f;
			since = Now;
		}

		float Position {
			get {
				if (!playing || paused) {
					return offset;
				}
				return offset + Mathf.Max(0f, Now - since);
			}
		}

		// Ends a play that ran past the end of a clip that does not loop.
		void CheckFinished() {
			if (playing && !paused && !loop && clipValue != null && Position >= clipValue.length) {
				playing = false;
				offset = 0f;
			}
		}

		public AudioClip clip {
			get { return clipValue; }
			set {
				if (clipValue != value) {
					Stop();
				}
				clipValue = value;
			}
		}

		public float volume {
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public bool isPlaying {
			get {
				Sync();
				CheckFinished();
				return playing && !paused && clipValue != null || Now < oneShotEnd;
			}
		}

		/// Play position in the clip, in seconds.
		public float time {
			get {
				Sync();
				CheckFinished();
				if (clipValue == null) {
					return 0f;
				}
				float position = Position;
				return loop && clipValue.length > 0f ? Mathf.Repeat(position, clipValue.length) : Mathf.Min(position, clipValue.length);
			}
			set {
				offset = Mathf.Max(0f, value);
				since = Now;
			}
		}

		public void Play() {
			Sync();
			if (!isActiveAndEnabled) {
				Debug.LogWarning("Play: the audio source on '" + name + "' is disabled, so nothing plays.");
				return;
			}
			if (playing && paused) {
				paused = false;
				since = Now;
				return;
			}
			Begin();
		}

		public void PlayOneShot(AudioClip clip) {
			if (clip == null) {
				Debug.LogWarning("PlayOneShot: no clip given, so nothing plays.");
			} else if (isActiveAndEnabled) {
				oneShotEnd = Mathf.Max(oneShotEnd, Now + clip.length);
			}
		}

		public void Pause() {
			if (playing && !paused) {
				offset = Position;
				paused = true;
			}
		}

		public void Stop() {
			oneShotEnd = 0f;
			playing = false;
			paused = false;
			offset = 0f;
		}
	}
}
