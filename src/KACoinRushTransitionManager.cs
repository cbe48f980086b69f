/*
 * Starts the visual move into the coin rush scene. A facade copy of the given shape is placed in
 * front of the view and launched 20 units upward along shapeLaunchCurve over shapeLaunchDuration,
 * and the timer's callbacks move it and finally destroy it. Charge and fire particles, a shockwave
 * and a delayed camera move play alongside the launch. When a game manager exists and debug is
 * off, the CoinRush scene loads asynchronously; once it has loaded, the game state switches and
 * the in-game objects, UI screens and sound are changed over.
 */
using System;
using DORVEZA;
using UnityEngine;

public class KACoinRushTransitionManager : MonoBehaviour
{
    public AnimationCurve shapeLaunchCurve;
    public KAShockwave shockwave;
    public ParticleSystem jumpChargeEffect;
    public ParticleSystem jumpFireEffect;

    public float shapeLaunchDuration = 1f;
    public KAGameCoinRushTransitionCamera transitionCamera;

    public bool debug;

    public void TriggerTransitionToCoinRush(CHShape shapeToLaunch)
    {
        CHShape shape;
        var coinRushObject = shapeToLaunch.CreateFacade(out shape);
        shape.SetEmotion(CHMonsterEmotion.Default);
        shape.shapeEyes.SetEyesVisible(true);

        // The ball and platform input are touched only when a game manager exists, so the
        // transition can also run in a scene that has none.
        if (Singleton<CHGameManager>.Exists)
        {
            CHGameManager.Ball.gameObject.SetActive(false);
            CHGameManager.Platform.SetInputDisabled(true);
        }

        var coinRushTransform = coinRushObject.transform;

        coinRushTransform.position = new Vector3(0, -0.5f, -2.1f);
        coinRushTransform.rotation = Quaternion.Euler(0, 45, 0);

        var startPosition = coinRushTransform.position;
        var endPosition = startPosition + Vector3.up * 20;

        // One callback destroys the facade. The other places it each tick at the curve-shaped
        // progress between the start and end points.
        var shapeLaunchAnimation = new DORVEZATimer(shapeLaunchDuration, t =>
        {
            Destroy(coinRushObject);
        }, t =>
        {
            coinRushTransform.position = DORVEZAMath.Lerp(startPosition, endPosition, shapeLaunchCurve.Evaluate(t.Progress));
        });

        jumpChargeEffect.Play();
        jumpFireEffect.Play();
        shockwave.Trigger();
        transitionCamera.TriggerWithDelay(.7f);
        DisplayBonusText();

        // With debug set, the effects play but no scene is loaded.
        if (Singleton<CHGameManager>.Exists && !debug)
        {
            LoadCoinRush();
        }
    }

    private void DisplayBonusText()
    {
    }

    public void LoadCoinRush()
    {
        AsyncSceneLoader.Load("CoinRush", 1.2f, () =>
        {
            KAGameStateManager.SetGameState(KAGameState.CoinRush);
            GameToRush();
        }, true);
    }

    private void GameToRush()
    {
        CHGameManager.Platform.gameObject.SetActive(false);
        CHGameManager.Ball.gameObject.SetActive(false);

        GLTUI.LazySetVisible<KAGameUIScreen>(false, true);
        GLTUI.LazySetVisible<KAGameUIOverlayScreen>(false, true);

        KASoundManager.Play(KASoundEvent.CoinRushAndMoon);
    }
}
