/*
 * Gathers the UI's button presses as static events, so any script can subscribe without holding
 * references to the buttons. A press is raised in one of two ways: by passing an event's delegate
 * to Trigger, or by passing a UIControllerEventKey, which GetEventWithKey maps to the matching
 * event.
 */
using UnityEngine;

/// <summary>
/// This class just considers all of the static events that are exposed to the UI.
/// ...to make hooking this stuff up easier, instead of having a bunch of references strewn all over, etc.
/// </summary>
public static class UIController
{
    public delegate void UIControllerEvent();

    public static event UIControllerEvent OnPauseButtonPressed;
    public static event UIControllerEvent OnRestartButtonPressed;
    public static event UIControllerEvent OnQuitButtonPressed;
    public static event UIControllerEvent OnShareFacebookPressed;
    public static event UIControllerEvent OnShareTwitterPressed;
    public static event UIControllerEvent OnShareOtherPressed;
    public static event UIControllerEvent OnMusicTogglePressed;
    public static event UIControllerEvent OnSFXTogglePressed;
    public static event UIControllerEvent OnLeaderboardOpenPressed;
    public static event UIControllerEvent OnLeaderboardClosePressed;

    public static void Trigger(UIControllerEvent uiEvent)
    {
        // Inside this class an event with no subscribers reads as null. This check turns a press
        // with no listeners into a no-op instead of a NullReferenceException.
        if (uiEvent != null)
        {
            uiEvent();
        }
    }

    public static void Trigger(UIControllerEventKey uiEventKey)
    {
        Trigger(GetEventWithKey(uiEventKey));
    }

    private static UIControllerEvent GetEventWithKey(UIControllerEventKey uiEventKey)
    {
        // Each key returns the event's current delegate. A key with no case here yields null,
        // which Trigger then ignores.
        switch (uiEventKey)
        {
            case UIControllerEventKey.OnPauseButtonPressed: return OnPauseButtonPressed;
            case UIControllerEventKey.OnRestartButtonPressed: return OnRestartButtonPressed;
            case UIControllerEventKey.OnQuitButtonPressed: return OnQuitButtonPressed;
            case UIControllerEventKey.OnShareFacebookPressed: return OnShareFacebookPressed;
            case UIControllerEventKey.OnShareTwitterPressed: return OnShareTwitterPressed;
            case UIControllerEventKey.OnShareOtherPressed: return OnShareOtherPressed;
            case UIControllerEventKey.OnMusicTogglePressed: return OnMusicTogglePressed;
            case UIControllerEventKey.OnSFXTogglePressed: return OnSFXTogglePressed;
            case UIControllerEventKey.OnLeaderboardOpenPressed: return OnLeaderboardOpenPressed;
            case UIControllerEventKey.OnLeaderboardClosePressed: return OnLeaderboardClosePressed;
        }
        return null;
    }
}
