/*
 * Gives UI component hooks a parameterless Trigger method that raises the UIController event
 * chosen by the serialized uiEvent key.
 */
using UnityEngine;

/// <summary>
/// Very quick and dirty wrapper so the UI component hooks can just fire UIController events easily
/// </summary>
public class UIControllerEventHelper : MonoBehaviour {
    public UIControllerEventKey uiEvent;
    public void Trigger()
    {
        UIController.Trigger(uiEvent);
    }
}
