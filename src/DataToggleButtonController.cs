/*
 * Keeps a toggle's on/off state as a stored bool under dataKey, falling back to defaultValue, and
 * saves the data on every set.
 */
using UnityEngine;

public class DataToggleButtonController : ToggleButtonController {
    public string dataKey = "__datakey";
    public bool defaultValue = true;
    
    public override bool IsOn {
        get {
            return DORVEZABasicData.GetBool(dataKey, defaultValue);
        }
        set {
            DORVEZABasicData.SetBool(dataKey, value);
            DORVEZABasicData.Save();
        }
    }
}
