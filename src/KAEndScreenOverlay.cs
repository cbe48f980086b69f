/*
 * Drives the end-of-game overlay. It shows itself when a game completes and hides when loading
 * completes, picking a high-score or plain score title before each show. Its play button restarts
 * only once the end-screen animation has stopped and a life is spent; otherwise it offers an ad
 * for lives. Hiding resets the polaroid share image, and the sibling animation controller is
 * looked up once and cached.
 */
using UnityEngine;

using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using System;



using DORVEZA;


[RequireComponent( typeof(KAEndScreenAnimationController) )]

public class KAEndScreenOverlay : DORVEZAScreen {

	public KAPolaroidAnimationController polaroidAnimationController;
	

	public Text scoreLabel;

	public GameObject topScoreObject;




	/// <summary>
	/// Relies on the RequireComponent above so GetComponent finds the controller; the result is
	/// cached after the first non-null lookup.
	/// </summary>
	public KAEndScreenAnimationController endScreenAnimationController {
		get{
			if(_endScreenAnimationController == null){
				_endScreenAnimationController = GetComponent<KAEndScreenAnimationController>();
			}
			return _endScreenAnimationController;
		}
	}

	KAEndScreenAnimationController _endScreenAnimationController;





	#region DORVEZAScreen override methods


	public override void OnLoad(){
		CHGameManager.OnGameComplete += OnGameComplete;
		KALoadingComplete.OnLoadComplete += OnLoadComplete;
	}

	void OnDestroy(){
		KALoadingComplete.OnLoadComplete -= OnLoadComplete;
		CHGameManager.OnGameComplete -= OnGameComplete;
	}

	void OnLoadComplete(){
		Hide(true);
	}

	void OnGameComplete(){
		Show(true);
	}

	protected override void OnPreShow ()
	{
		string topScoreTitle = KAStats.BeatHighscore? Language.Get("HIGHSCORE_TITLE", "GAME_OVER") : Language.Get("SCORE_TITLE", "GAME_OVER");
		
		scoreLabel.text = topScoreTitle.ToUpper();

		// The top score object is shown only when the player did not beat the high score;
		// OnLoginStateChange reapplies the same rule.
		topScoreObject.SetActive(!KAStats.BeatHighscore);
	}

	protected override void OnHide ()
	{
		ResetShareImage();
	}

	protected override void OnShow ()
	{
		GLTUI.LazySetVisible<KAMainMenuScreen>(false, true);

		UIBasicData.UpdateAllValues();
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);
		KALocalizedScreenHelper.UpdateLocalizedImages(this);
		
		DORVEZA.Notify.Manager.RemoveNotificationBadge(false);
	}

	#endregion DORVEZAScreen override methods



	public void OnLoginStateChange(bool isLoggedIn){
		topScoreObject.SetActive(!KAStats.BeatHighscore);
	}


	public void OnPressPlay(bool skipLifeCheck = false){
		Debug.Log("OnPressPlay");

    	if(endScreenAnimationController.IsAnimating){
    		return;
    	}

		// The || short-circuits, so UseLife runs, and spends a life, only when neither
		// skipLifeCheck nor a held Left Shift in the editor already allows the restart.
		if(skipLifeCheck || ( Application.isEditor && Input.GetKey(KeyCode.LeftShift) ) || KALifeManager.UseLife() ) {
			endScreenAnimationController.CancelAnimation();

			DORVEZA.FBook.FBAnalytics.AddEventInstance(KANO.Event.GameSessionCountIdentifier, 1);
			KAStats.SessionStartAction = DORVEZA.Analytics.GameSession.SessionStartRestart;

			// Set before TriggerGameRestart so the flag is already in place while the restart
			// event runs.
			CHGameManager.RestartedFromEndScreen = true;
			DORVEZAGameEventManager.TriggerGameRestart();

		}else{
			KAAdForLives.WatchAd();
		}
	}


	public void OnPressMenu(){
		CHGameManager.LoadMainMenu(()=>{
			Hide(true);
		});
	}

	public void OnPressConnectToFacebook(){

	}


	private void ResetShareImage(){
		polaroidAnimationController.polaroid.Reset();
	}

}
