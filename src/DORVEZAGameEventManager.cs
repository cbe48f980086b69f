/*
 * The game's round events: start, over, paused, unpaused (the resume countdown begins), unpause
 * countdown complete, and restart. Each Trigger method raises its event at once, reaching the
 * subscribers in the order they subscribed.
 */
public static class DORVEZAGameEventManager {
	public delegate void GameEvent();

	public static event GameEvent GameStart;
	public static event GameEvent GameOver;
	public static event GameEvent GamePaused;
	public static event GameEvent GameUnpaused;
	public static event GameEvent GameUnpauseCountdownComplete;
	public static event GameEvent GameRestart;

	public static void TriggerGameStart() {
		if (GameStart != null) {
			GameStart();
		}
	}

	public static void TriggerGameOver() {
		if (GameOver != null) {
			GameOver();
		}
	}

	public static void TriggerGamePaused() {
		if (GamePaused != null) {
			GamePaused();
		}
	}

	public static void TriggerGameUnpaused() {
		if (GameUnpaused != null) {
			GameUnpaused();
		}
	}

	public static void TriggerGameUnpauseCountdownComplete() {
		if (GameUnpauseCountdownComplete != null) {
			GameUnpauseCountdownComplete();
		}
	}

	public static void TriggerGameRestart() {
		if (GameRestart != null) {
			GameRestart();
		}
	}
}
