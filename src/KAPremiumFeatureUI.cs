/*
 * Animates a premium feature's icon, icon backing and text between anchor transforms, each eased
 * by its own curve. Display resets the three elements to their start anchors, enables them and
 * moves them on screen. Hide moves them from the on-screen anchors to their end anchors and then
 * disables them. It can also disable them at once. Both reuse one timer field, which OnDisable
 * invalidates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class KAPremiumFeatureUI : MonoBehaviour {

    public float displayDuration;
    public float hideDuration;

    public AnimationCurve iconCurve;
    public AnimationCurve iconBackCurve;
    public AnimationCurve textCurve;

    public Image icon;
    public Image iconBack;
    public Text text;

    public Transform iconStart;
    public Transform iconOnScreen;
    public Transform iconEnd;

    public Transform iconBackStart;
    public Transform iconBackEnd;

    public Transform textStart;
    public Transform textnOnScreen;
    public Transform textEnd;

    DORVEZATimer animationTimer;

    public void Display() {

        // Places elements at their start anchors before enabling them, so no frame shows a stale
        // position.
        icon.transform.localPosition = iconStart.localPosition;
        iconBack.transform.localPosition = iconBackStart.localPosition;
        text.transform.localPosition = textStart.localPosition;

        SetEnabled(true);

        Action<DORVEZATimer> onUpdate = t => {

            float iconT = iconCurve.Evaluate(t.Progress);
            // Vector2.Lerp clamps the curve value to 0..1 and drops z. The result is written back
            // with z = 0.
            icon.transform.localPosition = Vector2.Lerp(iconStart.localPosition, iconOnScreen.localPosition, iconT);

            float iconBackT = iconBackCurve.Evaluate(t.Progress);
            // The backing shares the icon's on-screen anchor rather than having its own.
            iconBack.transform.localPosition = Vector2.Lerp(iconBackStart.localPosition, iconOnScreen.localPosition, iconBackT);

            float textT = textCurve.Evaluate(t.Progress);
            text.transform.localPosition = Vector2.Lerp(textStart.localPosition, textnOnScreen.localPosition, textT);
        };

        // The timer field is passed by ref, so Reuse may assign it. The empty completion leaves
        // the elements on screen until Hide is called.
        DORVEZATimer.Reuse(ref animationTimer,
                        displayDuration,
                        t => { },
                        onUpdate,
                        false,
                        true);
    }

    public void Hide(bool animated) {

        Action<DORVEZATimer> onHideComplete = t => {

            SetEnabled(false);
        };

        // The immediate path only disables the elements without moving them. Display repositions
        // them anyway. The lambda ignores its argument, so a null timer is harmless here.
        if (!animated) {

            onHideComplete(animationTimer);
        } else {

            // Exit starts from the on-screen anchors, so hiding during the entrance jumps elements
            // to those anchors first.
            Action<DORVEZATimer> onUpdate = t => {

                float iconT = iconCurve.Evaluate(t.Progress);
                icon.transform.localPosition = Vector2.Lerp(iconOnScreen.localPosition, iconEnd.localPosition, iconT);

                float iconBackT = iconBackCurve.Evaluate(t.Progress);
                iconBack.transform.localPosition = Vector2.Lerp(iconOnScreen.localPosition, iconBackEnd.localPosition, iconBackT);

                float textT = textCurve.Evaluate(t.Progress);
                text.transform.localPosition = Vector2.Lerp(textnOnScreen.localPosition, textEnd.localPosition, textT);
            };

            DORVEZATimer.Reuse(ref animationTimer,
                            hideDuration,
                            onHideComplete,
                            onUpdate,
                            false,
                            true);
        }
    }

    /// <summary>
    /// Toggles only the components' enabled flags. The GameObjects stay active.
    /// </summary>
    private void SetEnabled(bool enabled) {

        icon.enabled = enabled;
        iconBack.enabled = enabled;
        text.enabled = enabled;
    }

    /// <summary>
    /// Invalidates any existing timer on disable. A later Display or Hide passes the field back to
    /// Reuse.
    /// </summary>
    private void OnDisable() {

        if(animationTimer != null) {

            animationTimer.Invalidate();
        }
    }
}
