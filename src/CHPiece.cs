/*
 * Base of the coloured pieces of a round, the platform's quarters and the ball's shapes: each has a
 * match type and its index in the list that holds it. Showing and hiding comes from CHMonoBehaviour.
 */
using UnityEngine;

public class CHPiece : CHMonoBehaviour {
	public CHMatchType type;
	public int pieceIndex;

	public void SetPieceIndex(int index) {
		pieceIndex = index;
	}
}
