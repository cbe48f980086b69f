/*
 * Receives tutorial start, completion and lock-in events, and an int auto-play rotation direction.
 */
using UnityEngine;

public interface IKATutorialResponder {
	void OnTutorialStart();
	void OnTutorialComplete();
	void OnTutorialLockedIn();
	void OnPlatformAutoPlayRotate(int direction);
}
