/*
 * Holds a toggle's value and decides whether a click may flip it; subclasses override IsOn to
 * store the value elsewhere and CanValueChange to veto a change. OnClick passes the proposed value
 * to CanValueChange, then flips IsOn, calls OnChange, and returns whether the flip happened.
 */
using UnityEngine;

[RequireComponent(typeof(ToggleButton))]
public class ToggleButtonController : MonoBehaviour {
    private ToggleButton _toggleButton;
    protected ToggleButton toggleButton {
        get {
            if (_toggleButton == null) {
                _toggleButton = GetComponent<ToggleButton>();
            }
            return _toggleButton;
        }
    }

    public virtual bool IsOn { get; set; }

    public bool OnClick() {
        if (CanValueChange(!IsOn)) {
            IsOn = !IsOn;
            OnChange();

            return true;
        }
        else {
            return false;
        }
    }

    public virtual bool CanValueChange(bool newValue) {
        return true;
    }

    protected virtual void OnChange() {

    }
}
