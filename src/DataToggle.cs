/*
 * Keeps a UI Toggle in step with a saved boolean setting named by dataField. On Start the toggle
 * takes the value DORVEZABasicData.GetBool returns for dataField, with defaultValue passed
 * alongside. Each later change of the toggle is written back with SetBool and followed at once by
 * Save.
 */
using UnityEngine;
using DORVEZA;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class DataToggle : MonoBehaviour {

    public string dataField = string.Empty;
    public bool defaultValue = true; // when the game is first run, what should it be set to by default?

    protected Toggle toggleField;

    /// <summary>
    /// Returns the toggle component.
    /// </summary>
    public Toggle UIToggle
    {
        get
        {
            // The Toggle is looked up once and then cached. RequireComponent on the class normally
            // ensures it exists, and an error is logged if the lookup still finds nothing.
            if (this.toggleField == null)
            {
                this.toggleField = GetComponent<Toggle>();
                if (toggleField == null)
                {
                    Debug.LogError("UGUI.Toggle missing");
                }
            }
            return this.toggleField;
        }
    }

    /// <summary>
    /// Returns the current value for the specified data field
    /// </summary>
    private bool DataValue
    {
        get
        {
            return DORVEZABasicData.GetBool(dataField, defaultValue);
        }
        set
        {
            DORVEZABasicData.SetBool(dataField, value);
            DORVEZABasicData.Save();
        }
    }

	// Use this for initialization
	void Start () {
        UIToggle.isOn = DataValue;
	}
	
	/// <summary>
    /// This should be bound to its OnValueChanged event in the UGUI.Toggle component
    /// </summary>
    public void OnToggleValueChanged()
    {
        this.DataValue = UIToggle.isOn;
    }
}
