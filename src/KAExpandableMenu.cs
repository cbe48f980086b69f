/*
 * Slides a set of menu items between closed and open local positions, each along its own curve.
 * Awake parks every item at its closed position and deactivates it. Each press toggles the state
 * and starts one coroutine per item. All coroutines share one DORVEZAProgressTimer, so they move
 * in step. The position and curve arrays are indexed in parallel with m_Items and need at least as
 * many entries.
 */
using UnityEngine;
using System.Collections;

public class KAExpandableMenu : MonoBehaviour {

    public GameObject[]         m_Items;
    public Vector3[]            m_OpenLocalPositions;
    public Vector3[]            m_ClosedLocalPositions;

    public AnimationCurve[]     m_OpenCurves;
    public AnimationCurve[]     m_CloseCurves;

    public DORVEZAProgressTimer      m_Timer;

    /// <summary>
    /// Holds the full duration read from the timer in Awake, because m_Timer.m_Duration is
    /// overwritten on each toggle.
    /// </summary>
    private float       m_AnimationDuration;
    private bool        m_isOpen;

    void Awake() {

        int index = 0;

        foreach (GameObject item in m_Items) {

            item.transform.localPosition = m_ClosedLocalPositions[index];
            item.SetActive(false);
            ++index;
        }

        m_AnimationDuration = m_Timer.m_Duration;
    }

    public void OnPress() {

        ToggleMenu();
    }

    void ToggleMenu() {

        // Stops the previous toggle's coroutines so a reversed animation does not fight the old
        // one.
        StopAllCoroutines();

        // A toggle made mid-animation reverses in the time already spent. With a 0.5 s duration at
        // progress 0.4, it runs for 0.2 s. Progress 0 gives the full duration.
        float currentDuration = m_AnimationDuration * ((m_Timer.Progress01 == 0.0f) ? 1.0f : m_Timer.Progress01);

        m_Timer.Stop();

        m_Timer.m_Duration = currentDuration;

        bool open = !m_isOpen;
        int index = 0;

        foreach (GameObject item in m_Items) {

            // Starts from the item's current position, not the opposite preset, so reversing
            // mid-way does not jump.
            Vector3 startPosition   = item.transform.localPosition;
            Vector3 endPosition     = (open) ? m_OpenLocalPositions[index] : m_ClosedLocalPositions[index];
            AnimationCurve curve    = (open) ? m_OpenCurves[index] : m_CloseCurves[index];

            StartCoroutine(Animate(item, startPosition, endPosition, curve, open));
            ++index;
        }

        m_isOpen = !m_isOpen;
    }

    IEnumerator Animate(GameObject item, Vector3 startPosition, Vector3 endPosition, AnimationCurve curve, bool isOpening) {

        if (isOpening == true) {

            item.SetActive(true);
        }

        m_Timer.Start();

        while (m_Timer.IsComplete == false) {

            float easedProgress = curve.Evaluate(m_Timer.Progress01);

            // LerpUnclamped lets curve values outside 0..1 overshoot past either end.
            item.transform.localPosition = Vector3.LerpUnclamped(startPosition, endPosition, easedProgress);

            yield return null;
        }

        // Snaps exactly onto the target, since the last frame's progress may stop short of it.
        item.transform.localPosition = endPosition;
        m_Timer.Stop();

        // Closing items are deactivated only after reaching the closed position. Opening items are
        // activated before moving, so the whole motion is visible.
        if (isOpening == false) {

            item.SetActive(false);
        }
    }
}
