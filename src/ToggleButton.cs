/*
 * Draws a button whose sprite mirrors the on/off state held by the sibling ToggleButtonController,
 * which owns the value and the rule for changing it. A click is passed to the controller, and the
 * image is redrawn only when the controller reports that the value actually flipped. OnScreenShow
 * redraws it so that changes made elsewhere to the stored state become visible.
 */
using UnityEngine;
using UnityEngine.UI;
using DORVEZA.UI;

[RequireComponent(typeof(ToggleButtonController))]
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class ToggleButton : GLUIWidget {
	public Sprite onState;
	public Sprite offState;

	public Sprite onStateHD;
	public Sprite offStateHD;

	private ToggleButtonController _toggleButtonController;
	protected ToggleButtonController toggleButtonController {
		get {
			if(_toggleButtonController == null) {
				_toggleButtonController = GetComponent<ToggleButtonController>();
			}
			return _toggleButtonController;
		}
	}

	private bool IsOn {
		get {
			return toggleButtonController.IsOn;
		}
		set {
			toggleButtonController.IsOn = value;
		}
	}

	private Sprite CurrentSprite {
		get {
			return IsOn ? onState : offState;
		}
	}

	/// <summary>
	/// The HD sprites replace the defaults before the first draw, so CurrentSprite picks from the
	/// right set from the start.
	/// </summary>
	void Awake() {
		if(DORVEZAScreenData.IsHD) {
			onState = onStateHD;
			offState = offStateHD;
		}

		UpdateImage();
	}

	#region UI Events

	public void OnScreenShow() {
		UpdateImage();
	}

	public void OnClick() {
        if (toggleButtonController.OnClick()) {
			UpdateImage();
        }
	}

	#endregion

	#region Private Helpers

	private void UpdateImage() {
		Image.sprite = CurrentSprite;
	}

	#endregion

}
