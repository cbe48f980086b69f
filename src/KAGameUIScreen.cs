/*
 * Drives the in-game HUD. SetScore counts the score label up one point at a time toward a target
 * in a coroutine, growing the label toward 1.2x while it counts and shrinking it back to 1 over
 * 0.3 seconds afterward. Update fades the score-change and move-description labels each frame from
 * timers that SetScoreChanged and DisplayMove refill. Move descriptions join localized perfect,
 * spin and chain titles. Game events hide and show the screen around pauses, reset colors and text
 * on game start, and pulse a copy of the score on milestones.
 */
using UnityEngine;

using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine.UI;


public class KAGameUIScreen : DORVEZAScreen {

	public Text scoreLabel;
	public Text scoreChangeLabel;
	public Text scorePulseLabel;
	public Text perfectLabel;

	public Font scoreLabel1000Font;
	public Font scoreLabelFont;

	public KAMultiplierBadge multiplierBadge;

	public Button pauseButton;

	public KAGameScoreUI scoreUI;


	/// <summary>
	/// Elements faded in together by FadeUI when the screen shows.
	/// </summary>
	public List<UIColorAnimation> fadeUIElements = new List<UIColorAnimation>();


	
	/// <summary>
	/// Fraction of scoreMetaFadeDuration during which a meta label stays fully opaque before fading
	/// to 0.
	/// </summary>
	float scoreMetaFadeOff = 0.8f;
	float scoreMetaFadeDuration = 1.0f;

	float scoreLabelMinScale = 1.0f;
	float scoreLabelMaxScale = 1.2f;
	float scoreLabelScaleDuration = 0.8f;
	/// <summary>
	/// Time.time when the current count-up began; -1 until SetScore first animates.
	/// </summary>
	float scoreLabelScaleStartTime = -1;
	float defaultScoreIncrementInterval = 0.07f;

	UIAnimation _scoreChangeLabelAnimation;
	UIAnimation scoreChangeLabelAnimation{
		get{
			if(_scoreChangeLabelAnimation == null){
				_scoreChangeLabelAnimation = scoreChangeLabel.gameObject.GetComponent<UIAnimation>();
			}
			return _scoreChangeLabelAnimation;
		}
	}

	UIAnimation _perfectLabelAnimation;
	UIAnimation perfectLabelAnimation{
		get{
			if(_perfectLabelAnimation == null){
				_perfectLabelAnimation = perfectLabel.gameObject.GetComponent<UIAnimation>();
			}
			return _perfectLabelAnimation;
		}
	}
	
	Color scoreDescriptionLabelColor;
	Color scoreChangeLabelColor;
	
	float scoreDescriptionAlpha;
	float scoreDescriptionTimer;
	
	float scoreChangeAlpha;
	float scoreChangeTimer;

	int currentScore;
	/// <summary>
	/// Count-up goal. The running coroutine rereads it each step, so a later SetScore extends an
	/// active count without starting a second coroutine.
	/// </summary>
	int targetScore;
	/// <summary>
	/// Guards UpdateScoreLoop so only one count-up coroutine runs at a time.
	/// </summary>
	bool updateScoreLoopRunning;
	

	#region Score Management
	
	public void SetScore(int score, bool skipAnimation = false){
		targetScore = score;

		// Switches strictly above 1000, so 1000 itself keeps the regular font.
		if(score > 1000){
			scoreLabel.font = scoreLabel1000Font;
		}else{
			scoreLabel.font = scoreLabelFont;
		}

		if (skipAnimation) {
			currentScore = score;
			UpdateScoreLabel(score);
			SetScoreLabelScale(1f);
		} else {
			// Restarting the clock makes the label grow from scale 1 again for each new score.
			scoreLabelScaleStartTime = Time.time;
			UpdateScoreLoop();
		}
	}
	
	void UpdateScoreLoop(){
		// Start animating to new score
		if(!updateScoreLoopRunning){
			// Stops a shrink left over from the previous count so it does not fight the growth the
			// new loop applies.
			if(scoreScaleDownTimer != null){
				scoreScaleDownTimer.Invalidate();
			}
			StartCoroutine(UpdateScoreLabelLoop());
		}
	}

	IEnumerator UpdateScoreLabelLoop(){
		updateScoreLoopRunning = true;
		
		float updateInterval = defaultScoreIncrementInterval;

		while (currentScore < targetScore) {

			SetScoreLabelScale();

			// Within 8 points the count slows to 0.07 s per point. Counting from 100 to 150 steps
			// about once a frame through 143, then the last 7 points take 0.07 s each.
			if(currentScore+8 <= targetScore){
				// Increment much faster if were far apart
				updateInterval = Time.deltaTime;
			}
			else{
				updateInterval = defaultScoreIncrementInterval;
			}

			currentScore++;

			// Update Label
			UpdateScoreLabel(currentScore);

			yield return new WaitForSeconds(updateInterval);
		} //while
		
		updateScoreLoopRunning = false;
		ScaleScoreToNormal();

	}

	DORVEZATimer scoreScaleDownTimer = null;

	void ScaleScoreToNormal(){

		// Starts from the current x scale, which the count-up may have left anywhere between 1 and
		// 1.2.
		Vector3 localScale = scoreLabel.rectTransform.localScale;

		float startScale = localScale.x;

		Action<DORVEZATimer> t_progress = (timer) =>{
			SetScoreLabelScale(Mathf.Lerp(startScale, 1, timer.Progress));
		};
		

		// Passed by ref so the field holds the shrink timer that UpdateScoreLoop invalidates.
		DORVEZATimer.Reuse(ref scoreScaleDownTimer, 0.3f, (timer)=>{
			SetScoreLabelScale(1f);
		}, t_progress);
	}

	void UpdateScoreLabel(int scoreToDisplay) {
		string scoreString = DORVEZANumber.FormattedNumberString(scoreToDisplay);
		scoreLabel.text = scoreString;
		scorePulseLabel.text = scoreString;
	}

	float ScoreLabelScaleFactor{
		get{
			// Fraction of scoreLabelScaleDuration elapsed since the count-up began, clamped. For
			// example, 0.4 s after SetScore gives 0.5, so the label is at scale 1.1.
			return Mathf.Clamp01((Time.time - scoreLabelScaleStartTime) / scoreLabelScaleDuration);
		}
	}

	void SetScoreLabelScale(){
		SetScoreLabelScale(Mathf.Lerp(scoreLabelMinScale, scoreLabelMaxScale, ScoreLabelScaleFactor));
	}

	void SetScoreLabelScale(float scale) {
		scoreLabel.rectTransform.localScale = (Vector3.one * scale);
	}
	
	#endregion
	
	#region Score meta
	
	public void SetScoreChanged(int scoreChange){
		// Zero and negative changes leave the label and its timer untouched.
		if(scoreChange > 0){
			scoreChangeLabel.text = "+" + DORVEZANumber.FormattedNumberString(scoreChange);
			scoreChangeTimer = scoreMetaFadeDuration;
			scoreChangeAlpha = 1.0f;
		}
	}

	float GetScoreLabelAlphaWithTimer(float timer){
		// The timer counts down from scoreMetaFadeDuration. With 0.5 s left, v is 0.5 and alpha is
		// 1; with 0.1 s left, v is 0.9 and alpha is 0.5; at 0 alpha is 0, and below 0 it stays 0.
		if(timer < 0){
			return 0f;
		}
		
		float v = 1.0f - (timer / scoreMetaFadeDuration);
		
		
		if(v < scoreMetaFadeOff){
			return 1.0f;
		}else{
			return 1.0f - ((v - scoreMetaFadeOff) / (1.0f - scoreMetaFadeOff));
		}
	}
	
	#endregion
	
	#region Color Management
	
	public void SetScoreColor(Color scoreColor, Color scoreMetaColor){
		// Update overwrites the alpha of these colors every frame, so only their RGB lasts.
		scoreChangeLabelColor = scoreDescriptionLabelColor = scoreMetaColor;

		scoreUI.SetColor(scoreColor);
		
	}
	
	void Update() {
		// Score change label fadeout
		scoreChangeTimer -= Time.deltaTime;
		
		scoreChangeLabelColor.a = GetScoreLabelAlphaWithTimer(scoreChangeTimer);
		
		scoreChangeLabel.color = scoreChangeLabelColor;
		
		// Score description label fadeout
		scoreDescriptionTimer -= Time.deltaTime;
		
		scoreDescriptionLabelColor.a = GetScoreLabelAlphaWithTimer(scoreDescriptionTimer);
		
		perfectLabel.color = scoreDescriptionLabelColor;
	}
	
	#endregion
	
	protected override void OnShow ()
	{
		scorePulseLabel.rectTransform.localScale = Vector3.one;
		scorePulseLabel.enabled = false;
		
		
		SetInGameUIComponentsActive(true);

		FadeUI(0.5f, 0f, 1f);
	}

	private void HandleGameStart(){
		scoreUI.SetColor(DORVEZAColor.RGB(71,26,94));

		// Also resets the stored colors Update reuses, not just the visible label.
		perfectLabel.color = scoreDescriptionLabelColor = scoreChangeLabelColor = DORVEZAColor.RGB(36,13,47);

		scoreChangeLabel.text = string.Empty;
		perfectLabel.text = string.Empty;

		scoreUI.ResetToGame();
	}

	void FadeUI(float duration, float from, float to){
		foreach(UIColorAnimation anim in fadeUIElements){
			anim.Animate(duration, to, from);
		}
	}
	


	#region DORVEZAScreen override methods

	public override void OnLoad(){
		DORVEZAGameEventManager.GamePaused += OnPause;
		DORVEZAGameEventManager.GameUnpauseCountdownComplete += OnUnpause;

		CHGameManager.OnScoreMilestoneAchieved += HandleOnScoreMilestoneAchieved;

		DORVEZAGameEventManager.GameStart += HandleGameStart;
	}

	void OnDestroy(){
		DORVEZAGameEventManager.GamePaused -= OnPause;
		DORVEZAGameEventManager.GameUnpauseCountdownComplete -= OnUnpause;
		
		CHGameManager.OnScoreMilestoneAchieved -= HandleOnScoreMilestoneAchieved;
		
		DORVEZAGameEventManager.GameStart -= HandleGameStart;
	}
	
	void OnPause(){
		Hide(true);
	}

	void OnUnpause(){
		// Pause can arrive too late, so make sure we havn't switched to another screen
		if(KAGameStateManager.IsGame){
			Show(true);
		}
	}
	
	private void HandleOnScoreMilestoneAchieved(){
		// The pulse starts at 35% alpha and scale 1. Over 0.4 s it grows to 1.4x while its alpha
		// is scaled by InverseProgress; the completion lambda restores scale 1 and disables the
		// label.
		float alphaCap = 0.35f;
		float scaleCap = 0.4f;

		scorePulseLabel.enabled = true;

		scorePulseLabel.color = new Color(1f, 1f, 1f, alphaCap);

		DORVEZATimer t = new DORVEZATimer(0.4f, (timer)=>{

			scorePulseLabel.rectTransform.localScale = Vector3.one;
			scorePulseLabel.enabled = false;

		}, (timer)=>{

			scorePulseLabel.rectTransform.localScale = Vector3.one * (1 + (timer.Progress * scaleCap));
			scorePulseLabel.color = new Color(1f, 1f, 1f, (alphaCap * timer.InverseProgress));

		});
	}
	#endregion DORVEZAScreen override methods

	#region Public methods
	
	public void DisplayMove(int perfectChainCount = 0, int spinCount = 0, int noInputConsecutiveBounceCount = 0){
		string description = GetMoveDescription(perfectChainCount, spinCount, noInputConsecutiveBounceCount);

		if(!string.IsNullOrEmpty(description)){
			perfectLabel.text = description;
			perfectLabel.enabled = true;
			scoreDescriptionTimer = scoreMetaFadeDuration;
			scoreDescriptionAlpha = 1.0f;
		}
	}
	
	public string GetMoveDescription(int perfectChainCount = 0, int spinCount = 0, int noInputConsecutiveBounceCount = 0){

		// A bounce count of 1 counts as no chain, matching GetConsecutiveBounceMessageWithCount.
		if(perfectChainCount <= 0 && spinCount <= 0 && noInputConsecutiveBounceCount <= 1){
			return string.Empty;
		}

		string perfectTitle = GetPerfectMessageWithCount(perfectChainCount);
		string spinTitle = GetSpinMessageWithCount(spinCount); 
		string consecutiveBounceTitle = GetConsecutiveBounceMessageWithCount(noInputConsecutiveBounceCount);

		bool hasPerfectTitle = !string.IsNullOrEmpty(perfectTitle);
		bool hasSpinTitle = !string.IsNullOrEmpty(spinTitle);
		bool hasConsecutiveBounceTitle = !string.IsNullOrEmpty(consecutiveBounceTitle);
		
		List<string> moveTitleComponents = new List<string>();
		
		if(hasPerfectTitle){
			moveTitleComponents.Add(perfectTitle);
		}
		
		if(hasSpinTitle){
			moveTitleComponents.Add(spinTitle);
		}

		if(hasConsecutiveBounceTitle){
			moveTitleComponents.Add(consecutiveBounceTitle);
		}
		
		// Order is perfect, spin, chain. Counts of 2, 1 and 3 give the doubled perfect title, the
		// single-spin title and the double-chain title, joined by " + ".
		return string.Join(" + ", moveTitleComponents.ToArray());
	}

	private string GetPerfectMessageWithCount(int perfectCount){
		if(perfectCount <= 0){
			return string.Empty;
		}
				
		if (perfectCount == 1) {
			return Language.Get("PERFECT_TITLE", "GAMEPLAY").ToUpper();
		}
		else{
			return perfectCount + " x " + Language.Get("PERFECT_TITLE","GAMEPLAY").ToUpper();
		}
	}
	
	private string GetSpinMessageWithCount(int spinCount){
		if(spinCount <= 0){
			return string.Empty;
		}

		if (spinCount == 1) {
			return Language.Get ("SPIN_SINGLE_TITLE", "GAMEPLAY").ToUpper();
		}
		else if (spinCount == 2) {
			return Language.Get ("SPIN_DOUBLE_TITLE", "GAMEPLAY").ToUpper();
		}
		else if (spinCount == 3) {
			return Language.Get ("SPIN_TRIPLE_TITLE", "GAMEPLAY").ToUpper();
		}
		else {
			// Four or more spins substitute the count for {X} in the localized template.
			return Language.Get ("SPIN_X_TITLE", "GAMEPLAY").Replace("{X}", spinCount.ToString()).ToUpper();
		}
	}

	private string GetConsecutiveBounceMessageWithCount(int bounceCount){
		if(bounceCount <= 1){
			return string.Empty;
		}
		
		if (bounceCount == 2) {
			return Language.Get ("CHAIN_SINGLE_TITLE", "GAMEPLAY").ToUpper();
		}
		else if (bounceCount == 3) {
			return Language.Get ("CHAIN_DOUBLE_TITLE", "GAMEPLAY").ToUpper();
		}
		else if (bounceCount == 4) {
			return Language.Get ("CHAIN_TRIPLE_TITLE", "GAMEPLAY").ToUpper();
		}
		else {
			// The shown count is bounces minus one: 5 consecutive bounces substitute 4, continuing
			// the ladder of 2 for single, 3 for double and 4 for triple.
			return Language.Get ("CHAIN_X_TITLE", "GAMEPLAY").Replace("{X}", (bounceCount - 1).ToString()).ToUpper();
		}
	}
	
	
	public void SetInGameUIComponentsActive(bool isActive) {
		multiplierBadge.gameObject.SetActive(isActive);
		pauseButton.gameObject.SetActive(isActive);
	}
	
	#endregion


}
