/*
 * Drives the main menu screen. On load it subscribes to the load-complete and game-state events
 * and shows only the buttons for the current platform; OnDestroy removes both subscriptions. When
 * loading completes it sets itself up and shows itself. Game-state changes make it visible only in
 * the Menu state. Button handlers forward to KAMenuManager, and OnShow restores objects and
 * colours that were hidden or faded for the play transition.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class KAMainMenuScreen : DORVEZAScreen
{
	public KAPlayButton playButton;
	public GameObject m_GameCenterButton;
	public KAExpandableMenu m_GPGMenu;
	public KATurboImageSequenceTrigger turboImageSequence;

	public List<UIColorAnimation> fadeUIElementsOnPlay = new List<UIColorAnimation>();
	public List<GameObject> hideObjectsOnPlay = new List<GameObject>();
	public List<KAPlayButtonRotator> playButtonRotators = new List<KAPlayButtonRotator>();

	/// <summary>
	/// Set by OnPressPlay and cleared again by OnShow, OnLoad and OnFocus.
	/// </summary>
	private bool transitioningToGame;

	protected override void OnShow()
	{
		ShowHiddenUI();

		GLTUI.LazySetVisible<KAPauseScreen>(false);
		transitioningToGame = false;

		turboImageSequence.Trigger();
	}

	public override void OnLoad()
	{
		KALoadingComplete.OnLoadComplete += OnLoadComplete;
		KAGameStateManager.OnGameStateChange += OnGameStateChange;
		transitioningToGame = false;

		// Hide gamecenter button not on IOS
		m_GameCenterButton.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
		// The Google Play menu is active only on Android, just as the Game Center button is only
		// on iPhone.
		m_GPGMenu.gameObject.SetActive(Application.platform == RuntimePlatform.Android);
	}

	void OnLoadComplete()
	{
		KALoadingComplete.SetupMenuScreen(this);
		Show(true);
	}

	void OnDestroy()
	{
		KALoadingComplete.OnLoadComplete -= OnLoadComplete;
		KAGameStateManager.OnGameStateChange -= OnGameStateChange;
	}

	protected override void OnFocus()
	{
		// Heart containers are refreshed each time the menu regains focus.
		playButton.UpdateHeartContainers();

		transitioningToGame = false;
	}

	void OnGameStateChange(KAGameState gameState)
	{
		// Returning to the menu resets the scale, so a menu left scaled by a transition reappears
		// at full size; the turbo sequence is then replayed.
		if (gameState == KAGameState.Menu)
			transform.localScale = Vector3.one;

		SetVisible(gameState == KAGameState.Menu);
		if (gameState == KAGameState.Menu)
			turboImageSequence.Trigger();
	}
	
	public void FBLogin()
	{
	}

	public void OnPressPlay(bool skipLifeCheck = false)
	{
		transitioningToGame = true;
		// Marks this run as started from the menu rather than from the end screen.
		CHGameManager.RestartedFromEndScreen = false;
		KAMenuManager.OnPlay(skipLifeCheck);
	}

	public void OnPressLeaderboard()
	{
		KAMenuManager.OnLeaderboard();
	}

	public void OnPressAchievements()
	{
		KAMenuManager.OnAchievements();
	}

	public void OnPressSettings()
	{
		KAMenuManager.OnSettings();
	}

	public void HideScreen()
	{
	}

	void ShowHiddenUI()
	{
		// Undoes the play transition: hidden objects are reactivated and faded elements set back
		// to white.
		foreach (var obj in hideObjectsOnPlay)
			obj.SetActive(true);

		foreach (var ani in fadeUIElementsOnPlay)
			ani.SetColor(Color.white);
	}
}
