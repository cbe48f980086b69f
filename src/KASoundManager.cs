/*
 * Maps sound events to clips and plays them through the manager's AudioSource or one the caller
 * supplies. KASoundManager holds a list of KASound entries, finds the first entry matching an
 * event, and lets that entry pick a clip: its single clip when set, otherwise the next clip from
 * its list in rotation. Static wrappers reach the object through Instance, and FadeAudio eases the
 * global listener volume over time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class KASound {

	public KASoundEvent name;
	public bool oneShot = true;
	public AudioClip sound;
	public List<AudioClip> sounds = new List<AudioClip>();

	private int currentSoundIndex = 0;
	private string formattedName; // Used for debugging

	/// <summary>
	/// Shared by every entry and only meaningful between the set and restore inside Play.
	/// </summary>
	private static float previousTimeScale = 1.0f;

	bool HasSound {
		get {
			return sound != null || (sounds != null && sounds.Count > 0);
		}
	}

	/// <summary>
	/// A single clip takes priority over the list. Otherwise each read returns the current list
	/// clip and advances the index, so three clips play as 0, 1, 2, 0.
	/// </summary>
	AudioClip CurrentSound {
		get {
			if (sound != null) {
				return sound;
			}
			else {
				int soundIndex = currentSoundIndex;
				UpdateSoundIndex();
				return sounds[soundIndex];
			}
		}
	}

	public string FormattedName {
		get {
			if (string.IsNullOrEmpty(formattedName)) {
				formattedName = name.ToString().Replace("_", " ");
			}
			return formattedName;
		}
	}

	/// <summary>
	/// Nothing plays without a clip or a source. One-shots run at time scale 1, and the previous
	/// scale is restored right after. Other sounds replace the source's clip before playing.
	/// </summary>
	public void Play(AudioSource source) {
		if (HasSound && source != null) {
			if (oneShot) {
				// Playing one shot during slow motion causes audio to be stuttery
				previousTimeScale = Time.timeScale;
				Time.timeScale = 1.0f;
				source.PlayOneShot(CurrentSound);
				Time.timeScale = previousTimeScale;
			}
			else {
				source.clip = CurrentSound;
				source.Play();
			}
		}
	}

	public void ResetSoundIndex() {
		currentSoundIndex = 0;
	}

	public bool IsEvent(KASoundEvent soundEvent) {
		return name == soundEvent;
	}

	private void UpdateSoundIndex() {
		// Adding the count before the modulo keeps the result in range, so index 2 of 3 wraps to
		// 0.
		currentSoundIndex = (currentSoundIndex + 1 + sounds.Count) % sounds.Count;
	}

	public void Reset() {
		currentSoundIndex = 0;
	}
}

[RequireComponent(typeof(AudioSource))]
public class KASoundManager : PersistentInstance<KASoundManager> {

	public List<KASound> sounds;

	private AudioSource _audioSource = null;
	public AudioSource audioSource {
		get {
			if (_audioSource == null) {
				_audioSource = GetComponent<AudioSource>();
			}
			return _audioSource;
		}
	}

	public static void Play(KASoundEvent soundEvent, AudioSource customSource = null) {
		if (Instance != null) {
			Instance._Play(soundEvent, customSource);
		}
	}

	/// <summary>
	/// A disabled SoundEffects setting silences every event, and a supplied source replaces the
	/// manager's own.
	/// </summary>
	void _Play(KASoundEvent soundEvent, AudioSource customSource = null) {
		if (!KASettings.SoundEffects) {
			return;
		}
		KASound sound = GetSoundWithEvent(soundEvent);
		if (sound != null) {
			sound.Play(customSource == null ? audioSource : customSource);
		}
	}

	/// <summary>
	/// Unlike Play and Reset, this and FadeAudio read Instance without a null check, so an instance
	/// must exist.
	/// </summary>
	public static void ResetSoundIndex(KASoundEvent soundEvent) {
		KASound sound = Instance.GetSoundWithEvent(soundEvent);
		if (sound != null) {
			sound.ResetSoundIndex();
		}
	}

	/// <summary>
	/// Returns the first matching entry in list order, so later duplicates for the same event are
	/// never used.
	/// </summary>
	public KASound GetSoundWithEvent(KASoundEvent soundEvent) {
		foreach (KASound sound in sounds) {
			if (sound.IsEvent(soundEvent)) {
				return sound;
			}
		}
		return null;
	}

	public static void Reset() {
		if (Instance != null) {
			Instance._Reset();
		}
	}

	void _Reset() {
		foreach (KASound sound in sounds) {
			sound.Reset();
		}
	}
	
	public static void FadeAudio(float targetVolume) {
		Instance.StartCoroutine(Instance.FadeAudioCoroutine(targetVolume));
	}
	
	/// <summary>
	/// Each 0.1 s step closes 25% of the remaining gap, then the volume snaps to the target once
	/// within 0.05. Fading from 1 to 0 takes 11 steps: the gap is about 0.056 after ten and 0.042
	/// after eleven.
	/// </summary>
	public IEnumerator FadeAudioCoroutine(float targetVolume) {
		float startVolume = AudioListener.volume ;
		float distance = Mathf.Abs(targetVolume - startVolume);
		while (distance > 0.05f) {
			AudioListener.volume = Mathf.Lerp(AudioListener.volume, targetVolume, 0.25f);
			distance = Mathf.Abs(targetVolume - AudioListener.volume);
			yield return new WaitForSeconds(0.1f);
		}
		AudioListener.volume = targetVolume;
	}
}
