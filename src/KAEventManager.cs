/*
 * Events of the player's progress outside a round: the premium (full game) purchase and a hat
 * unlocked. Each Trigger method raises its event at once.
 */
public static class KAEventManager {
	public static event Callback OnPremiumPurchased;
	public static event Callback OnHatUnlocked;

	public static void TriggerOnPremiumPurchased() {
		if (OnPremiumPurchased != null) {
			OnPremiumPurchased();
		}
	}

	public static void TriggerOnHatUnlocked() {
		if (OnHatUnlocked != null) {
			OnHatUnlocked();
		}
	}
}
