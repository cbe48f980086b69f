/*
 * Persistent loading screen that picks a frame rate by device class, starts notifications,
 * analytics and ads, preloads effect pools, then waits for DORVEZAScreenLoader before loading the game
 * scene asynchronously. Progress is split in two: the first screenLoadBarAmount share covers
 * screen loading and the rest covers the scene load. Every progress report may recolor the logo.
 * After the scene loads it sets the Loading state, waits one second, switches to Menu and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class KALoadingScreen : MonoBehaviour, IGLTScreenLoaderProgressResponder
{
    public Image progressBar;
    public Image logo;

    [Scene]
    public int scene;

    /// <summary>
    /// Share of the bar given to screen loading; e.g. OnScreenLoaded(0.4) reports 0.2, and a scene
    /// progress of 0.6 reports 0.5 + 0.6 * 0.5 = 0.8.
    /// </summary>
    private float screenLoadBarAmount = 0.5f;

    private float LoadLevelBarAmount
    {
        get
        {
            return 1.0f - screenLoadBarAmount;
        }
    }

    /// <summary>
    /// Starts far in the past so the very first progress report always recolors the logo.
    /// </summary>
    private float lastColorUpdateTime = -999f;
    private float colorUpdateInterval = 0.2f;
    private int previousRandomColorIndex;

    private bool CanUpdateColor
    {
        get
        {
            return lastColorUpdateTime + colorUpdateInterval < Time.time;
        }
    }

    private void Awake()
    {
        // Keeps this object alive across the scene switch in LoadLevel, so its coroutines can run
        // to the final swap.
        GameObject.DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
		if (DORVEZADevice.IsHighPerformanceDevice())
		{
			Application.targetFrameRate = 60;
            Debug.Log("KANO - Device performance = HighPerf");
		}
		else
		{
			Application.targetFrameRate = 30;
            Debug.Log("KANO - Device performance = LowPerf");
		}

        DORVEZA.Notify.Manager.Init();

        // Set up Analytics
        DORVEZA.Analytics.Manager.Init();

		// init the advertisements plugin
        string unityAdsId = "YOUR_UNITY_ADS_GAME_ID"; // the unityAdsId for your applications which are set up on your unity project
        DORVEZA.Advertisement.Manager.Init(unityAdsId, KANO.Build.IsDebug, true);

        
        KACoinRushManager.Preload();        


		// preload particle systems
		PrefabManager.Preload(new IPrefabPool[]
		{
			PrefabManager.fireSubmergeEffectPool,
			PrefabManager.perfectJumpEffectPool,
			PrefabManager.Mask1Pool,
			PrefabManager.Mask2Pool,
			PrefabManager.Mask3Pool,
			PrefabManager.Mask4Pool,
		});

		DORVEZATime.IsPaused = false;

		// A stored version that differs from the build's version is only logged, then overwritten,
		// so the message appears once per new bundle version.
		if (KAStats.CurrentBundleVersion != CurrentBundleVersion.version)
		{
			Debug.LogFormat("CurrentBundleVersion didn't match stored bundle version - do we have to port any data? '{0}' => '{1}'", KAStats.CurrentBundleVersion, CurrentBundleVersion.version);
		}
		KAStats.CurrentBundleVersion = CurrentBundleVersion.version;

		SetLoadingProgress(0.0f);

		// Registering as responder only when screens are still loading; otherwise loading
		// continues right away as if the callback had arrived.
		if (!DORVEZAScreenLoader.ScreensLoaded)
		{
			DORVEZAScreenLoader.RegisterResponder(this);
		}
		else
		{
			OnScreenLoadComplete();
		}
	}

    private IEnumerator LoadLevel(int scene)
    {
		AsyncOperation result = Application.LoadLevelAsync(scene);
        
		while (!result.isDone)
        {
            SetLoadingProgress(screenLoadBarAmount + result.progress * LoadLevelBarAmount);
			// Waits about one frame between progress polls.
			yield return new WaitForSeconds(Time.deltaTime);
        }

		SetLoadingProgress(1.0f);

		PreloadGameWorld();
	}

	/// <summary>
	/// Whatever the progress value, a call only recolors the logo, and only once
	/// colorUpdateInterval has passed since the last recolor.
	/// </summary>
	private void SetLoadingProgress(float progress)
	{
		if (CanUpdateColor)
		{
			UpdateLogoColor();
		}
	}

	private void UpdateLogoColor()
	{
		lastColorUpdateTime = Time.time;
		logo.color = GetRandomColor(ref previousRandomColorIndex);
	}

	private Color GetRandomColor(ref int previousIndex)
	{
		var randomIndex = previousIndex;
		// Retries until the index differs from the previous one, so the logo never keeps the same
		// color twice in a row; since the index starts at 0, the first pick is never Blue.
		do
		{
			randomIndex = UnityEngine.Random.Range(0, 4);
		} while (randomIndex == previousIndex);

		previousIndex = randomIndex;
		// Range(0, 4) on ints excludes 4, so one of the four cases always returns.
		switch(randomIndex)
		{
			case 0:
				return KAColor.Blue;
			case 1:
				return KAColor.Red;
			case 2:
				return KAColor.Yellow;
			case 3:
				return KAColor.Green;
		}
		return Color.white;
	}

	public void OnScreenLoaded(float progress)
	{
		SetLoadingProgress(progress*screenLoadBarAmount);
	}

	public void OnScreenLoadComplete()
	{
		SetLoadingProgress(screenLoadBarAmount);
		Debug.Log("Loading complete");

		// StartCoroutine runs LoadLevel up to its first yield, so LoadLevelAsync is issued while
		// priority is High before it is set back to Normal.
		Application.backgroundLoadingPriority = ThreadPriority.High;
		StartCoroutine(LoadLevel(scene));
		Application.backgroundLoadingPriority = ThreadPriority.Normal;
    }

	private void PreloadGameWorld()
	{
		
		// Forces a recolor regardless of the interval throttle.
		UpdateLogoColor();

		KAGameStateManager.SetGameState(KAGameState.Loading);
        SwapToGame(1.0f);
    }
    
    private void SwapToGame(float delay)
    {
        StartCoroutine(SwapToGameWithDelay(delay));
    }

    private IEnumerator SwapToGameWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        SwapToGame();
    }

    private void SwapToGame()
    {
        KAGameStateManager.SetGameState(KAGameState.Menu);
        // Destroying this object ends the loading screen that DontDestroyOnLoad kept alive.
        GameObject.Destroy(gameObject);
    }
}
