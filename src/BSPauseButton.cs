/*
 * Toggles the game between paused and unpaused through DORVEZAGameEventManager, on an OnClick
 * message or when the Jump button is pressed.
 */
using UnityEngine;

public class BSPauseButton : MonoBehaviour
{
    bool _paused = false;

    void OnClick()
    {
        TriggerPause();
    }

    void Update()
    {
        if (Input.GetButtonDown("Jump"))
        {
            TriggerPause();
        }
    }

    void TriggerPause()
    {
        if (_paused == false)
        {
            DORVEZAGameEventManager.TriggerGamePaused();
        }
        else
        {
            DORVEZAGameEventManager.TriggerGameUnpaused();
        }
        
        // The flag flips only after the event is raised, so the first toggle always pauses.
        _paused = !_paused;
    }
}
