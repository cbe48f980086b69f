/*
 * On Start, sets the game state to the value chosen in the inspector, which defaults to Game.
 */
using UnityEngine;

public class KAGameStateDebug : MonoBehaviour
{
    public KAGameState gameState = KAGameState.Game;

    //===================================
    //private Functions
    //===================================
    private void Start()
    {
        KAGameStateManager.SetGameState(gameState);
    }
}
