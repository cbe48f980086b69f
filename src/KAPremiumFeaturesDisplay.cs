/*
 * On enable, hides every feature at once, then shows them one after another in a loop. Each
 * feature animates in, holds on screen for featureOnScreenDuration, animates out, and then the
 * next one starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KAPremiumFeaturesDisplay : MonoBehaviour {

    public KAPremiumFeatureUI[] features;

    public float featureOnScreenDuration;

    int currentFeatureIndex;

    private void OnEnable() {

        foreach(KAPremiumFeatureUI feature in features) {

            feature.Hide(false);
        }

        currentFeatureIndex = 0;

        StartCoroutine(CycleFeatures());
    }

    IEnumerator CycleFeatures() {

        while (gameObject.activeSelf) {

            KAPremiumFeatureUI feature = features[currentFeatureIndex];

            feature.Display();
            // Waits for the entrance plus the hold, e.g. 0.5 + 3 = 3.5 seconds, before hiding.
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(feature.displayDuration + featureOnScreenDuration));
            feature.Hide(true);
            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(feature.hideDuration));

            // Wraps around: with 3 features, index 2 is followed by 0.
            currentFeatureIndex = (currentFeatureIndex+1) % features.Length;
        }

        yield return null;
    }
}
