/*
 * A toggle that always reads as off and vetoes every change, so clicks never flip it; a login
 * state change only redraws the button.
 */
using UnityEngine;

public class KAFacebookConnectToggleButtonController : ToggleButtonController {
    public override bool IsOn {
        get {
            return false;
        }
        set {

        }
    }

    void Awake() {
    }

    void OnLoginStateChange (bool isLoggedIn) {
        toggleButton.OnScreenShow();
    }

    #region Overrides

    public override bool CanValueChange (bool newValue) {
		return false;
    }

    #endregion
}
