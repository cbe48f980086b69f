/*
 * An affector that paints values into a tri-grid; KATriGridBrushController switches it on only in
 * its game state.
 */

public class TriGridBrush : TriGridAffector {
}
