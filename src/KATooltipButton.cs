/*
 * Shows a tooltip label, and an optional image, when OnActive is called and hides it when
 * OnInactive is called. When both animation components are assigned, it also plays a colour
 * animation and a tooltip animation. The tooltip starts hidden from Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DORVEZA.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(UnityEngine.EventSystems.EventTrigger))]
public class KATooltipButton : MonoBehaviour
{
    public Image tooltip;
    public Text tooltipLabel;
    public GLTUIAnimation tooltipAnimation;
    public UIColorAnimation tooltipColorAnimation;

    private void Awake()
    {
        SetEnabled(false);
    }

    private void SetEnabled(bool isEnabled)
    {
        tooltipLabel.enabled = isEnabled;

        // Only the image is null-checked, so tooltipLabel must be assigned before Awake runs.
        if (tooltip != null)
        {
            tooltip.enabled = isEnabled;
        }
    }

    public void OnActive()
    {
        SetEnabled(true);

        // The animations run only when both references are set. Otherwise the tooltip just
        // appears.
        if (tooltipAnimation != null && tooltipColorAnimation != null)
        {
            tooltipColorAnimation.Animate(0.2f, 1.0f, 0, 0.2f, true);
        
            tooltipAnimation.SetProgress(0.0f);
            tooltipAnimation.Play();
        }   
    }

    public void OnInactive()
    {
        SetEnabled(false);

        if (tooltipAnimation != null && tooltipColorAnimation != null)
        {
            tooltipColorAnimation.Invalidate();

            // Progress and alpha are reset to 0, so the next OnActive plays from the start.
            tooltipAnimation.SetProgress(0.0f);
            tooltipColorAnimation.SetAlpha(0.0f);
        }
    }
}
