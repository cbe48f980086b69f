/*
 * Runs the game-over screen. When a game completes it picks the best-score or new-high-score
 * panel, shows itself, then counts the score label up from 0 over 3.5 seconds. When the count
 * finishes it plays the score reveal, fires high-score particles if a new high score was set, and
 * instantiates the share image; hiding stops the particles, resets the reveal and destroys that
 * instance. Buttons restart (spending a life or offering an ad), return to the menu or share the
 * score. A notification-settings popup can be scheduled for five seconds after showing.
 */
using UnityEngine;

using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

using System;

using System.Collections;

using System.Collections.Generic;

using DORVEZA;


public class KAGameOverOverlay : DORVEZAScreen {

	public Graphic bestScorePanel;
	public Graphic newHighScorePanel;

	// Score elements
	public Text scoreLabel;
	public ParticleRealtimeAnimator newHighscoreParticleAnimator;
	public KAScoreRevealSpriteAnimationManager scoreRevealAnimationManager;
	public List<UIColorAnimation> scoreContainerElements;

	// Share
	public KAShareImageSceneManager shareImagePrefab;
	/// <summary>
	/// Holds only the instance made in LoadShareImage; OnHide destroys it and nulls the field so
	/// the next show starts fresh.
	/// </summary>
	KAShareImageSceneManager shareImageInstance;

	public KAPolaroidAnimationController polaroidAnimationController;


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
		bool isNewHighscore = KAStats.BeatHighscore;
		bestScorePanel.gameObject.SetActive(!isNewHighscore);
		newHighScorePanel.gameObject.SetActive(isNewHighscore);
		Show(true);
	}
	
	protected override void OnPreShow ()
	{
		// Containers start invisible so OnScoreAnimationContainerComplete can reveal them later.
		foreach(UIColorAnimation colorAnim in scoreContainerElements){
			colorAnim.SetVisible(false);
		}
	}

	protected override void OnHide ()
	{

		if(newHighscoreParticleAnimator != null){
			newHighscoreParticleAnimator.Stop();
			newHighscoreParticleAnimator.Clear();
		}

		scoreRevealAnimationManager.Reset();

		if(shareImageInstance != null){
			Destroy(shareImageInstance.gameObject);
			shareImageInstance = null;
		}
	}

	protected override void OnShow ()
	{
		if(GLTUI.IsScreenLoaded<KAMainMenuScreen>()){
			GLTUI.GetScreen<KAMainMenuScreen>().Hide(true);
		}

		// Reset to 0 so the count-up in AnimateScoreLabelToScore starts from zero instead of
		// showing the previous game's score.
		scoreLabel.text = "0";

		UIBasicData.UpdateAllValues();
		KALocalizedScreenHelper.UpdateLocalizedLabels(this);
		

		DORVEZA.Notify.Manager.RemoveNotificationBadge(false);
		
		
		Debug.Log("DisplayNotificationSettingsModalOnGameComplete = " + KASettings.DisplayNotificationSettingsModalOnGameComplete);
		
		if(KASettings.DisplayNotificationSettingsModalOnGameComplete){
			StartShowNotificationSettingsPopup();
		}

		if(scoreRevealAnimationManager != null){
			scoreRevealAnimationManager.StartLoading();
		}

		AnimateScoreLabelToScore();
		
	}

	#endregion



	#region Score UI methods

	void AnimateScoreLabelToScore(){
		// The score is read once here. The progress lambda eases the label from 0 toward it: a
		// target of 1200 at an eased progress of 0.5 shows 600. The other lambda writes the exact
		// 1200 and chains into OnScoreAnimationComplete.
		int targetScore = KAStats.CurrentScore;

		DORVEZATimer scoreAnimTimer = new DORVEZATimer(3.5f, (t)=>{

			scoreLabel.text = DORVEZANumber.FormattedNumberString(targetScore);

			OnScoreAnimationComplete();

		}, (t)=>{

			scoreLabel.text = DORVEZANumber.FormattedNumberString((int)Mathf.Lerp(0f, targetScore, DORVEZAEase.QuickRampSlowOut(t.Progress)));

		}, null, true);
	}


	void OnScoreAnimationComplete(){

		if(scoreRevealAnimationManager != null){
			scoreRevealAnimationManager.Play();
		}

		if(KAStats.BeatHighscore && newHighscoreParticleAnimator != null){
			newHighscoreParticleAnimator.Play();
		}

		LoadShareImage();
	}

	public void OnScoreAnimationContainerComplete(){
		Debug.Log("OnScoreAnimationContainerComplete");
		foreach(UIColorAnimation colorAnim in scoreContainerElements){
			colorAnim.SetVisible(true);
			colorAnim.Animate(1f, 1f, 0f);
		}
	}

	#endregion

	#region Public methods

	public void OnPressPlay(){

		if(KALifeManager.UseLife()){
			DORVEZA.FBook.FBAnalytics.AddEventInstance(KANO.Event.GameSessionCountIdentifier, 1);
			KAStats.SessionStartAction = DORVEZA.Analytics.GameSession.SessionStartRestart;
			
			DORVEZAGameEventManager.TriggerGameRestart();
		}else{
			KAAdForLives.WatchAd();
		}
	}


	public void OnPressMenu(){
		Debug.Log("OnPressMenu");
		CHGameManager.LoadMainMenu();
	}


	public void OnPressShare(){
		Debug.Log("OnPressShare");

		// Screen coordinates start at the bottom-left, so this point sits 108 pixels in from the
		// right edge and 125 down from the top.
		Vector2 sharePoint = new Vector2(Screen.width - 108, Screen.height - 125);

		DORVEZAShare.ShareText(string.Format("I just scored {0} on KANO!", KAStats.CurrentScore), "KANO", (completed, activityType) => {
			Debug.Log(string.Format("UnityPressShare - Completed?: {0} ActivityType: {1}", completed, activityType));

			DORVEZA.Analytics.Event shareEvent = new DORVEZA.Analytics.Event(KANO.Analytics.ScoreShared, null, 0x1L);
			// The score is sent through GroupAsRange with 50 and 0 rather than as the raw value,
			// together with the activity type the share callback reported.
			shareEvent.AddSegmentationDataInline(
										new object[] { 
											KANO.Analytics.Score, DORVEZA.Analytics.Util.GroupAsRange(KAStats.CurrentScore, 50, 0),
											KANO.Analytics.ShareType, activityType
										});
			DORVEZA.Analytics.Manager.LogEvent(shareEvent, new DORVEZA.Analytics.ISegmentable[0]);

		}, sharePoint);
	}

	#endregion


	#region Notification methods

	void StartShowNotificationSettingsPopup(){
		// Started by name so CancelShowNotificationSettingsPopup can stop it with
		// StopCoroutine(string), which only matches coroutines started by name.
		StartCoroutine("ShowNotificationSettingsPopup");
	}

	void CancelShowNotificationSettingsPopup(){
		StopCoroutine("ShowNotificationSettingsPopup");
		KASettings.DisplayNotificationSettingsModalOnGameComplete = false;
	}

	IEnumerator ShowNotificationSettingsPopup(){
		yield return new WaitForSeconds(5);
		
		Debug.Log("ShowNotificationSettingsPopup..");
		
		KANotificationSettingsModal.Present(()=>{
			// set notifications enabled
			GLTUI.LazySetVisible<KANotificationSettingsModal>(false, true);
			
			// Cleared so later game overs skip the popup, the same as cancelling it does.
			KASettings.DisplayNotificationSettingsModalOnGameComplete = false;
			
			KALifeManager.SetupLifeNotifications();
		});
	}

	#endregion



	#region Share methods

	private void LoadShareImage(){
		// Placed at 10000 on every axis, far from the origin.
		shareImageInstance = DORVEZA.Util.Instantiate(shareImagePrefab, Vector3.one * 10000, Quaternion.identity);
	}

	#endregion

}
