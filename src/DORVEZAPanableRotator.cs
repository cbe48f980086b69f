/*
 * Marks an object that the player may rotate by panning; KAPanableRotatorController switches it on
 * and off with the game state.
 */
using UnityEngine;

public class DORVEZAPanableRotator : MonoBehaviour {
}
