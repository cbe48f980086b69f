/*
 * The screens' smaller parts and the game's services, as the editor laid them out. The main menu:
 * tooltips on its icon buttons (shown while a finger is down), the full-game badge of the play
 * button (shown only with the full game), the iAd banner at its top and the Android menu of
 * Google Play buttons that opens and closes on a press (hidden on other platforms). The purchase
 * modal cycles the premium features and shows the product's price label, fitted to its width; the
 * out-of-lives modal's unlimited-lives purchase shows while the full game is not bought. The game
 * screen's score labels stand under its score UI; the end overlay shows the saved high score and
 * the round's score in its gold score label; the screens that localise their images
 * have a title image. The leaderboard's friends list has its cell prefabs. In the game scene each
 * platform piece has its fall-and-rise helper; the loading screen keeps the screenshot taker.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Interface {
	/// What the friends list's prefabs hold: a friend's cell with its rank, an invite cell with its
	/// button (a leaderboard widget too).
	public static void Defaults() {
		Parts.Default<KAFriendsList>(list => {
			list.friendCellTemplate = Engine.Prefab(Parts.Add<KAFriendsListCell>("FriendCell")).gameObject;
			list.inviteCellTemplate = Engine.Prefab(Parts.Add<KAInviteFriendCell>("InviteCell", null, cell => {
				cell.inviteButton = Parts.Add<Button>("InviteButton", cell.transform);
				cell.gameObject.AddComponent<FBLeaderboardInviteEntry>().inviteButton = cell.inviteButton;
			})).gameObject;
		});
	}

	public static void Screen(DORVEZAScreen screen) {
		switch (screen) {
		case KAMainMenuScreen menu:
			MainMenu(menu);
			break;
		case KAPurchaseTurboModal purchase:
			PremiumFeatures(purchase.contents.transform);
			Parts.Add<IAPLabel>("PriceLabel", purchase.unlimitedButton.transform, label => label.productId = KANO.IAP.Product.FullGame).gameObject.AddComponent<UITextFitter>();
			break;
		case KAOutOfLivesModal outOfLives:
			outOfLives.unlimitedButton.gameObject.AddComponent<KAFullGameActive>().visibleIfFullGame = false;
			TitleImage(outOfLives, "Images/OutOfLivesTitle");
			break;
		case KAPauseScreen pause:
			TitleImage(pause, "Images/PauseTitle");
			break;
		case KAEndScreenOverlay end:
			TitleImage(end, "Images/EndScreenTitle");
			HighScore(end.topScoreObject.transform);
			KAGameOverScoreText gold = end.endScreenAnimationController.goldScoreText;
			gold.scoreTexts = new[] { Parts.Add<Text>("GoldScoreLabel", gold.transform) };
			break;
		case KAGameUIScreen game:
			ScoreGraphics(game.scoreUI, game.scoreLabel, game.scorePulseLabel);
			break;
		}
	}

	static void MainMenu(KAMainMenuScreen menu) {
		foreach (string name in new[] { "LeaderboardButton", "AchievementsButton", "SettingsButton" }) {
			Tooltip(menu.contents.transform.Find(name).gameObject);
		}
		menu.playButton.fullGameContainer.AddComponent<KAFullGameActive>();
		Parts.Add<KAiAdBanner>("AdBanner", menu.contents.transform);

		KAExpandableMenu gpg = menu.m_GPGMenu;
		gpg.gameObject.AddComponent<PlatformActive>().android = true;
		gpg.gameObject.AddComponent<Button>().onClick.AddListener(gpg.OnPress);
		gpg.m_Timer = new DORVEZAProgressTimer(0.3f);
		string[] items = { "GPGAchievementsButton", "GPGLeaderboardButton" };
		gpg.m_Items = new GameObject[items.Length];
		gpg.m_OpenLocalPositions = new Vector3[items.Length];
		gpg.m_ClosedLocalPositions = new Vector3[items.Length];
		gpg.m_OpenCurves = new AnimationCurve[items.Length];
		gpg.m_CloseCurves = new AnimationCurve[items.Length];
		AnimationCurve straight = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
		for (int i = 0; i < items.Length; i++) {
			gpg.m_Items[i] = Parts.Add<KAGPGAssetSwap>(items[i], gpg.transform, swap => {
				swap.gameObject.AddComponent<KAPushButton>();
				swap.gameObject.AddComponent<GLTHDAsset>();
			}).gameObject;
			gpg.m_OpenLocalPositions[i] = new Vector3(0f, 120f * (i + 1), 0f);
			gpg.m_OpenCurves[i] = gpg.m_CloseCurves[i] = straight;
		}
	}

	// The tooltip shows while the button is held: the pointer's down and up reach it through the
	// button's event trigger.
	static void Tooltip(GameObject button) {
		KATooltipButton tooltip = button.AddComponent<KATooltipButton>();
		Parts.Fill(tooltip);
		EventTrigger trigger = button.GetComponent<EventTrigger>();
		trigger.triggers.Add(Entry(EventTriggerType.PointerDown, tooltip.OnActive));
		trigger.triggers.Add(Entry(EventTriggerType.PointerUp, tooltip.OnInactive));
	}

	static EventTrigger.Entry Entry(EventTriggerType id, UnityEngine.Events.UnityAction handle) {
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
		entry.callback.AddListener(data => handle());
		return entry;
	}

	// Three premium features, each on screen for two seconds after sliding in from the left, then
	// sliding out to the right.
	static void PremiumFeatures(Transform contents) {
		Parts.Add<KAPremiumFeaturesDisplay>("PremiumFeatures", contents, display => {
			display.featureOnScreenDuration = 2f;
			display.features = new KAPremiumFeatureUI[3];
			for (int i = 0; i < display.features.Length; i++) {
				display.features[i] = Parts.Add<KAPremiumFeatureUI>("Feature" + i, display.transform, feature => {
					feature.displayDuration = 0.5f;
					feature.hideDuration = 0.5f;
				});
				KAPremiumFeatureUI placed = display.features[i];
				placed.iconStart.localPosition = placed.iconBackStart.localPosition = new Vector3(-400f, 0f, 0f);
				placed.iconEnd.localPosition = placed.iconBackEnd.localPosition = new Vector3(400f, 0f, 0f);
				placed.textStart.localPosition = new Vector3(-400f, -100f, 0f);
				placed.textnOnScreen.localPosition = new Vector3(0f, -100f, 0f);
				placed.textEnd.localPosition = new Vector3(400f, -100f, 0f);
			}
		});
	}

	// Under the canvas, where the screen looks for the images to localise.
	static void TitleImage(DORVEZAScreen screen, string spritePath) {
		Parts.Add<DORVEZALocalizedImage>("TitleImage", screen.canvas.transform, image => image.spritePath = spritePath);
	}

	// The score's labels stand under the game screen's score UI, which tints, moves and fades them.
	static void ScoreGraphics(KAGameScoreUI scoreUI, params Graphic[] graphics) {
		foreach (Graphic graphic in graphics) {
			graphic.transform.SetParent(scoreUI.transform, false);
		}
		scoreUI.scoreGraphics = graphics;
	}

	static void HighScore(Transform panel) {
		Parts.Add<UIBasicData>("HighScoreLabel", panel, label => label.dataKey = KANO.Stat.HighScore);
	}

	/// The game scene's parts: each of the platform's pieces has the helper that drops it and raises
	/// it again.
	public static void Game() {
		CHPlatform platform = Object.FindObjectOfType<CHPlatform>();
		foreach (CHPlatformPiece piece in platform.platformPieces) {
			piece.gameObject.AddComponent<KAPlatformPieceHelper>();
		}
	}
}
