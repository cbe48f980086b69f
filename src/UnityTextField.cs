/*
 * Gives lazy, cached access to the Text on the same object, looking it up on first use and logging
 * an error when none is found.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UnityTextField : MonoBehaviour {
    protected Text textField;

    public Text Text {
        get {
            if (textField == null) {
                textField = GetComponent<Text>();

                if (textField == null) {
                    Debug.LogError("UnityEngine.UI.Text missing");
                }
            }

            return textField;
        }
    }
}
