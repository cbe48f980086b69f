/*
 * Makes a lava surface boil. While isBoiling holds, a coroutine splashes the liquid simulation at
 * a random grid cell and stamps a random brush onto the paint pool at the matching spot. StartBoil
 * runs the loop. StopBoil clears the flag, so the loop ends on its next pass. BoilForDuration arms
 * a countdown that only that loop decrements.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BSLiquid))]
[RequireComponent(typeof(CHPaintPool))]
public class CHLava : MonoBehaviour {
    private BSLiquid liquid;
    private CHPaintPool paintPool;
    public bool isBoiling;
    private float boilTimer = -1;
    private bool boilTimerActive;
    public DORVEZABrushSet boilBrushes;
    public float boilingInterval = 0.4f;

    // Use this for initialization
    void Start() {
        liquid = GetComponent<BSLiquid>();
        paintPool = GetComponent<CHPaintPool>();

        boilBrushes.Setup();
    }

    public void StartBoil() {
        if (!isBoiling) {
            isBoiling = true;
            // Stopping any running copy first keeps a single loop alive when the flag was cleared
            // but the old coroutine is still waiting.
            StopCoroutine("UpdateBoil");
            StartCoroutine("UpdateBoil");
        }
    }

    public void StopBoil() {
        if (isBoiling) {
            isBoiling = false;
        }
    }

    public void BoilForDuration(float boilDuration) {
        boilTimerActive = true;
        boilTimer = boilDuration;
    }

    IEnumerator UpdateBoil() {
        while (isBoiling) {
            if (boilTimerActive) {
                // The countdown drops by the nominal interval each pass, not by real time. For
                // example, a duration of 1.0 with interval 0.4 goes 0.6, 0.2, -0.2 and stops on
                // the third pass.
                boilTimer -= boilingInterval;
                if (boilTimer <= 0) {
                    boilTimerActive = false;
                    StopBoil();
                }
            }

            int boilX = Random.Range(0, 31);
            int boilY = Random.Range(0, 31);

            // Cells 0 to 30 are doubled to paint coordinates 0 to 60.
            int paintX = boilX * 2;
            int paintY = boilY * 2;

            // Splash the liquid simulation
            liquid.SplashAtXY(boilX, boilY, Random.Range(0.1f, 0.4f), true);

            // Also paint color to the liquid map
            paintPool.Brush(boilBrushes.RandomBrush(), paintX, paintY);

            // Dividing by game speed shortens the wait when the game runs faster. The 0.05 second
            // floor caps the loop at twenty passes a second.
            yield return new WaitForSeconds(Mathf.Max(0.05f, boilingInterval / CHGameManager.GameSpeed()));
        }
    }
}
