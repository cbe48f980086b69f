/*
 * The tri-grid under the name KATriGrid32Controller switches on and off with the game state; it is
 * a TriGrid in every respect.
 */

public class TriGrid32 : TriGrid {
}
