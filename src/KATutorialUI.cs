/*
 * Serializable holder of the tutorial's UI elements that keeps their visibility in step with the
 * current tutorial stage. The stage is stored as an int and compared against KATutorialStage
 * values, partly with < and <=, so the enum's order matters. The class also sets the match
 * prompt's text and colour. It triggers the reward effect, hiding the score UI during it and
 * restoring it afterwards. The game UI screen is looked up lazily and cached.
 */
using UnityEngine;


[System.Serializable]
public class KATutorialUI {

    public UIColorAnimation matchToGo;

    public UIColorAnimation learnToPlayButton;
    public UIColorAnimation skipTutorialButton;
    public UIColorAnimation goLabel;

    public UIColorAnimation fireWarningLabel;
    public UIColorAnimation fireInstructionLabel;
    public UIColorAnimation tiltInstructionLabel;

    public UIColorAnimation tiltVisual;

    public KATutorialPlatformUIController platformUIController;

    public KARewardEffect rewardEffect;


    KATutorialScreen tutorialScreen;
    /// <summary>
    /// -1 means no stage yet, so the first SetTutorialStage with any real stage refreshes the
    /// labels.
    /// </summary>
    int currentTutorialStage = -1;

    KAGameUIScreen _gameUIScreen;
    public KAGameUIScreen gameUIScreen {

        get {
            // A null lookup is not cached, so it is retried on the next access.
            if (_gameUIScreen == null) {

                _gameUIScreen = GLTUI.GetScreen<KAGameUIScreen>();
            }

            return _gameUIScreen;
        }
    }

    KAGameScoreUI gameScoreUI {

        get {
            // Dereferences gameUIScreen without a check, so it throws if no such screen exists.
            return gameUIScreen.scoreUI;
        }
    }

    #region Setup

    /// <summary>
    /// Applies the visibility for the current stage, which is -1 until a stage is set.
    /// </summary>
    public void Setup(KATutorialScreen tutorialScreen) {

        this.tutorialScreen = tutorialScreen;

        SetLabelsVisible();
        HideRewardEffect();
    }
    #endregion

    #region Tutorial Stage
    public void SetTutorialStage(KATutorialStage newTutorialStage) {

        SetTutorialStage((int)newTutorialStage);
    }

    public void SetTutorialStage(int newTutorialStage) {

        // Setting the same stage again does nothing. UpdateLabels forces a refresh.
        if (currentTutorialStage != newTutorialStage) {

            currentTutorialStage = newTutorialStage;
            SetLabelsVisible();
        }
    }
    #endregion

    #region Text
    public void UpdateMatchText(bool forceIntroText = false, bool forceColorUpdate = false) {
        
        UpdateMatchText(CHGameManager.Ball.CurrentShape.type, forceIntroText, forceColorUpdate);
    }

    public void UpdateMatchText(CHMatchType type, bool forceIntroText = false, bool forceColorUpdate = false) {

        // The full tutorial shows the match title unless the intro is forced. Otherwise the intro
        // title is shown. Both are uppercased.
        matchToGo.Text.text = (KATutorialManager.IsFullTutorial && !forceIntroText
                                    ? Language.Get("MATCH_TITLE", "TUTORIAL")
                                    : Language.Get("INTRO_TITLE", "TUTORIAL")).ToUpper();

        // In the full tutorial the colour changes only when forceColorUpdate is set.
        if (!KATutorialManager.IsFullTutorial
            || forceColorUpdate) {

            matchToGo.Invalidate();
            matchToGo.SetColor(CHGameManager.GetColor(type));
        }
    }
    #endregion Text

    #region Visibility
    public void UpdateLabels() {

        // Refreshes even when the stage has not changed.
        SetLabelsVisible();
    }

    /// <summary>
    /// Hides all tutorial labels
    /// </summary>
    public void HideAllLabels(bool hideRewardLabel = false) {

        // Leaves the skip and learn-to-play buttons as they are.
        platformUIController.Hide();

        goLabel.SetVisible(false);
        matchToGo.SetVisible(false);

        fireWarningLabel.SetVisible(false);
        fireInstructionLabel.SetVisible(false);
        tiltInstructionLabel.SetVisible(false);

        tiltVisual.SetVisible(false);

        if (hideRewardLabel == true) {

            HideRewardEffect();
        }
    }

    private void SetLabelsVisible() {

        // The go label is hidden on every refresh.
        goLabel.SetVisible(false);

        // Shown at PlatformControl but never hidden here. HideAllLabels hides it.
        if (currentTutorialStage == (int)KATutorialStage.PlatformControl) {

            platformUIController.Show();
        }

        // match to go
        matchToGo.SetVisible(currentTutorialStage == (int)KATutorialStage.ShapeMatch);

        // fire
        if (currentTutorialStage < (int)KATutorialStage.FireAvoid) {

            fireWarningLabel.SetVisible(false);
            fireInstructionLabel.SetVisible(false);
        }

        // tilt
        if (currentTutorialStage < (int)KATutorialStage.CoinCollect) {

            tiltInstructionLabel.SetVisible(false);
            tiltVisual.SetVisible(false);
        }

        // learn to play
        if(KATutorialManager.IsFullTutorial) {

            // The skip button stays visible up to and including ShapeMatch.
            skipTutorialButton.SetVisible(currentTutorialStage <= (int)KATutorialStage.ShapeMatch);
            learnToPlayButton.SetVisible(false);
        } else {

            skipTutorialButton.SetVisible(false);
            // Outside the full tutorial, only the ShapeMatch stage shows the learn-to-play button.
            learnToPlayButton.SetVisible(currentTutorialStage == (int)KATutorialStage.ShapeMatch);
        }
    }
    #endregion

    #region Set Color
    public void SetMatchColor(Color matchColor) {

        matchToGo.SetColor(matchColor);
    }
    #endregion

    #region Reward Effect
    public void TriggerRewardEffect() {

        TriggerRewardEffect(callback: null);
    }

    public void TriggerRewardEffect(Callback callback) {

        TriggerRewardEffect(callback, autoHandleScoreUI: true);
    }

    /// <summary>
    /// Triggers the reward effect
    /// </summary>
    public void TriggerRewardEffect(Callback callback, bool autoHandleScoreUI) {

        // Uses a 0.8 second delay by default.
        TriggerRewardEffect(0.8f, callback, autoHandleScoreUI);
    }

    public void TriggerRewardEffect(float delay, Callback callback, bool autoHandleScoreUI = true) {

        // Records whether the score UI was visible, so the callback restores it only in that case.
        bool showScoreUIInCallback = gameScoreUI != null && gameScoreUI.IsVisible;

        if(showScoreUIInCallback && autoHandleScoreUI) {

            SetGameScoreUIVisible(false);
        }

        // The delegate restores the score UI first and then runs the caller's callback, if given.
        rewardEffect.Trigger(delay, delegate {
            
            if(showScoreUIInCallback && autoHandleScoreUI) {

                SetGameScoreUIVisible(true);
            }

            if(callback != null) {

                callback();
            }
        });
    }

    /// <summary>
    /// Hides reward effect
    /// </summary>
    public void HideRewardEffect() {

    }

    public void SetGameScoreUIVisible(bool isVisible) {

        // Does nothing when no score UI is available.
        if (gameScoreUI != null) {

            gameScoreUI.SetVisible(isVisible);
        }
    }
    #endregion
}
