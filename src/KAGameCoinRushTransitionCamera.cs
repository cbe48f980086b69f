/*
 * Raises the camera from a fixed local start position to a target height with a quad-in ease,
 * either at once or after a delay. Each time the game state changes to CoinRush, the camera snaps
 * back to that start position, so every Trigger starts from the same place. Only Y changes during
 * the move.
 */
using UnityEngine;
using System.Collections;

public class KAGameCoinRushTransitionCamera : MonoBehaviour 
{
    public float endY = 10.5f;
    public float duration = 0.5f;

    private Vector3 defaultPosition;

    //===================================
    //private functions
    //===================================
    private void Awake()
    {
        // This hard-coded point is both the reset position and the start of the lift. Trigger
        // takes its X and Z unchanged.
        defaultPosition = new Vector3(22f, 9.8f, -22f);

        KAGameStateManager.OnGameStateChange += HandleOnGameStateChange;
    }

    private void OnDestroy()
    {
        KAGameStateManager.OnGameStateChange -= HandleOnGameStateChange;
    }

    private void HandleOnGameStateChange(KAGameState gameState)
    {
        if (gameState == KAGameState.CoinRush)
        {
            transform.localPosition = defaultPosition;
        }
    }

    //===================================
    //public
    //===================================
    public void TriggerWithDelay(float delay)
    {
        // Unity coroutines stop if this object is deactivated or destroyed, so in that case the
        // delayed Trigger never runs.
        StartCoroutine(_TriggerWithDelay(delay));
    }

    private IEnumerator _TriggerWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        Trigger();
    }

    //trigger coin rush camera movement
    public void Trigger()
    {
        Vector3 endPosition = defaultPosition;
        endPosition.y = endY;

        DORVEZATimer timer;
        timer = new DORVEZATimer(duration,
        (t)=>
        {
        },
        (t)=>
        {
            // Example: with endY 10.5, at progress 0.5 QuadIn gives 0.25, so Y = 9.8 + (10.5 -
            // 9.8) * 0.25 = 9.975.
            transform.localPosition = DORVEZAMath.Lerp(defaultPosition, endPosition, DORVEZAEase.QuadIn(t.Progress));
        });
    }
}
