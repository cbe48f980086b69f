/*
 * A game-wide pause flag that decorative motion (clouds, liquids, floating objects) checks to hold
 * still. The loading screen clears it; it starts cleared.
 */
public static class DORVEZATime {
	public static bool IsPaused { get; set; }
}
