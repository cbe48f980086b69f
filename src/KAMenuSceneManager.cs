/*
 * Subscribes to game state changes in Awake and removes itself the first time the state becomes
 * Game. It takes no other action.
 */
using UnityEngine;

public class KAMenuSceneManager : MonoBehaviour 
{
    void Awake()
    {
        KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
    }

    private void HandleOnGameStateChange(KAGameState gameState)
    {
        if (gameState == KAGameState.Game)
        {
            KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
        }
    }
}
