/*
 * Scales a Text down evenly so its preferred width fits the width the label had at Awake; e.g. a
 * maximum of 200 and a preferred width of 250 give a scale of 0.8, while text that fits resets the
 * scale to 1.
 */
using UnityEngine;
using DORVEZA;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

[RequireComponent(typeof(Text))]
public class UITextFitter : MonoBehaviour {
	private float maxWidth;
	private Text textLabel;

	void Awake() {
		textLabel = GetComponent<Text>();
		maxWidth = textLabel.rectTransform.rect.width;
	}

	void OnTextUpdated() {
        if (textLabel != null) {
            float labelWidth = textLabel.preferredWidth;
            float scale = 1f;

            if (labelWidth > maxWidth) {
                scale = maxWidth / labelWidth;
            }

            textLabel.transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
