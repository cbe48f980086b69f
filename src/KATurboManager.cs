/*
 * Holds the global turbo flag and raises an event on each change. The flag is set before the event
 * fires, so handlers that read TurboMode see the new value. Each trigger raises its event even
 * when the flag already had that value.
 */
using UnityEngine;

public static class KATurboManager
{
    public static bool TurboMode { get; private set; }

    public static event DORVEZAGameEventManager.GameEvent OnTurboModeActivated;
    public static event DORVEZAGameEventManager.GameEvent OnTurboModeDeactivated;


    public static void TriggerTurboModeActivated(){
        TurboMode = true;
        if (OnTurboModeActivated != null) OnTurboModeActivated();
    }

    public static void TriggerTurboModeDeactivated()
    {
        TurboMode = false;
        if (OnTurboModeDeactivated != null) OnTurboModeDeactivated();
    }
}
