/*
 * Stores the toggle's state as a bool under dataKey, like the plain data toggle, but allows a
 * change only while KASettings.FullGame is true; otherwise a click presents KAOutOfLivesModal and
 * the stored value stays as it was.
 */
using UnityEngine;

public class KAFullGameDataController : ToggleButtonController {
    public string dataKey = "__datakey";
    public bool defaultValue = true;

    public bool DataIsOn {
        get {
            return DORVEZABasicData.GetBool(dataKey, defaultValue);
        }
        set {
            DORVEZABasicData.SetBool(dataKey, value);
            DORVEZABasicData.Save();
        }
    }
    
    public override bool IsOn {
        get { 
            return DataIsOn; 
        }
        set { 
            DataIsOn = value; 
        }
    }

    #region Overrides

    public override bool CanValueChange (bool newValue) {
        if (KASettings.FullGame) {
            return true;
        }

        KAOutOfLivesModal.Present();
        return false;
    }

    #endregion
}
