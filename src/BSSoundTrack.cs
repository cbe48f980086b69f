/*
 * Plays a repeating drum pattern driven by an external clock: each loop of length duration is
 * split into soundsPerLoop equal steps, and SetTimer fires the clip assigned to the current step.
 * Start loads three clips into fixed slots, and the other slots stay null and silent. SetDuration
 * should match the loop length of the timer values fed to SetTimer.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BSSoundTrack : MonoBehaviour {

	private AudioClip[] audioClips;
	public int soundsPerLoop = 16;
	private float duration = 1.0f;

	// Timing
	private float timer;
	private float oldTimer;
	private float nextSoundTime;
	private int currentSoundId;

	void Start () {
		// Start writes slot 15, so soundsPerLoop must be at least 16.
		audioClips = new AudioClip[soundsPerLoop];
		audioClips[5] = (AudioClip)Resources.Load("Sounds/KickDrum0009", typeof(AudioClip));
		audioClips[10] = (AudioClip)Resources.Load("Sounds/KickDrum0018", typeof(AudioClip));
		audioClips[15] = (AudioClip)Resources.Load("Sounds/SnareDrum0006", typeof(AudioClip));
	}

	public void SetDuration(float newDuration) {
		duration = newDuration;
	}

	public void SetTimer(float newTimer) {
		oldTimer = timer;
		timer = newTimer;
		// The first clause fires when the timer crosses the next step time. The second fires when
		// the timer has wrapped back (new value not above old) while step 0 is due. At most one
		// step plays per call.
		if (oldTimer <= nextSoundTime && timer >= nextSoundTime
			|| oldTimer >= timer && Mathf.Approximately(nextSoundTime, 0.0f)) {
			PlaySound(currentSoundId);
			AdvanceSoundId();
		}
	}

	private void AdvanceSoundId(){
		// Wraps the step, for example 15 becomes 0 with 16 steps. With duration 1 and 16 steps,
		// step 1 is due at 0.0625, and step 0 is due at 0, which the wrap clause above handles.
		currentSoundId = (currentSoundId + 1 + soundsPerLoop) % soundsPerLoop;
		nextSoundTime = duration / soundsPerLoop * currentSoundId;
	}

	private void PlaySound(int soundId){
		if (soundId < soundsPerLoop && audioClips[soundId] != null) {
			GetComponent<AudioSource>().PlayOneShot(audioClips[soundId]);
		}
	}

}
