/*
 * Game-over screen. Init slides the container in and reports hat challenge progress, and it locks
 * input while a hat-unlocked popup may appear. InitData registers the static instance, fills in
 * the scores and coins, may schedule a screenshot flash for a new record, and starts the message
 * resolver. From here the screen either restarts to the main menu or scrolls aside for the gift or
 * new-skin states, and ScrollBack returns it.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


public class LoseState : DNGameState
{
	public DNButtonUpDownIcon buttonRestart;
	public DNButtonUpDownIcon buttonLeaderboard;
	public DNButtonUpDownIcon buttonShare;

	public Text bestScoreLabel;
	public Text scoreLabel;

	public GameObject ribbonRecord;
	public CoinsPanel coins;

	public GameObject container;

	/// <summary>
	/// Assigned only in InitData, so GetInstance returns null before the first InitData call.
	/// </summary>
	public static LoseState g_instance;
    MessageResolver messageResolver = null;
	public GameObject topContainer;
	float lockTime;
	DNTimer photoTimer;
	SpriteRenderer blinkPic;
	GameObject photoPic;

	/// <summary>
	/// Event handed to the showed messages when the screen scrolls back from the gift state.
	/// </summary>
	MessageResolver.Event comeBackEvent;
	/// <summary>
	/// ShowRateWindow tries to show the rate prompt only while this is false.
	/// </summary>
	bool scrollingToAnotherState;

	public LoseState():
		base()
	{


	}

	public static LoseState GetInstance()
	{
		return g_instance;
	}

	public override void Init()
	{
		base.Init ();

		// Water levels bring the panel in from the side by HOR_SCROLL_TRANSITION_VALUE; other
		// levels raise it from 1.5 screen heights below.
		if (PlayState.GetInstance ().IsWaterLevel ()) {
			container.transform.localPosition = new Vector3 (Constants.HOR_SCROLL_TRANSITION_VALUE, 0);
			container.transform.DOLocalMoveX (0, Constants.INTERFACE_TRANSITION_TIME).SetEase (Ease.OutQuart).OnComplete (OnShowComplete);
		} else {
			container.transform.localPosition = new Vector3 (0, -Constants.SCREEN_HEIGHT * 1.5f);
			container.transform.DOLocalMoveY (0, Constants.INTERFACE_TRANSITION_TIME).SetEase (Ease.OutQuart).OnComplete (OnShowComplete);
		}		

		GameData.GetInstance ().ReportHatChallengeAction (HatChallengeAction.endGameInEndlessMode, GameData.GetInstance().GetEndlessGameplays());
		GameData.GetInstance ().ReportHatChallengeAction (HatChallengeAction.score, GameData.GetInstance().GetBestScore());

		// Input stays locked for 1.5 s when CheckNewHatUnlocked reports a popup scheduled with
		// that same delay; otherwise the lock is cleared at once.
		float delay = lockTime = 1.5f;
		bool appeared = GameData.GetInstance ().CheckNewHatUnlocked (true, delay);
		if (!appeared) {
			lockTime = 0;
		} 

		buttonLeaderboard.gameObject.SetActive (false);
		buttonShare.gameObject.SetActive (false);
	}

	public override void UpdateLogic(float dt)
	{
		base.UpdateLogic (dt);
		if (lockTime > 0) {
			lockTime -= dt;
		}
	}

	public override bool OnMouseDown(Vector2 pos)
	{
		// Returning false while locked keeps the touch from reaching the base handler.
		if (lockTime > 0) {
			return false;
		} 
		return base.OnMouseDown (pos);
	}

	void OnShowComplete()
	{
		// After the slide-in, the coins panel is reparented to topContainer, so later moves of the
		// container no longer carry it.
		coins.transform.SetParent (topContainer.transform);
	}

	public void InitData(bool highscore, int score)
	{
		g_instance = this;

		scoreLabel.text = score.ToString ();
		bestScoreLabel.text = DNStringManager.GetInstance ().GetString ("BEST_SCORE") + ": " + GameData.GetInstance ().GetBestScore ();

		if (highscore)
		{
			bestScoreLabel.gameObject.SetActive (false);
			ribbonRecord.SetActive (true);

			// When GameData allows a share offer, the flash and photo sequence starts 1.5 s later
			// and the offer is recorded.
			if (GameData.GetInstance ().CanShowShare (score)) {
				photoTimer = new DNTimer(Blink, 1.5f, 1);
				AddGameObject(photoTimer);
				GameData.GetInstance ().OnShowShareOffer ();
			}

			scoreLabel.transform.DOLocalMoveY(400, 0.4f).SetDelay(0.7f);
		}
		else
		{
			bestScoreLabel.gameObject.SetActive (true);
			ribbonRecord.SetActive (false);
		}

		buttonRestart.SetHandler(OnRestartTouch);
		buttonLeaderboard.SetHandler(OnLeaderboardTouch);

		coins.SetValue (GameData.GetInstance ().GetCoins ());

		ResolveMessages ();

		// Notifications are rescheduled only once at least one gift has been taken.
		if (GameData.GetInstance ().GetGiftsTaken () >= 1) {
			Utils.CheckSheduleLocalNotifications ();
		}

		GameData.GetInstance ().Save ();
    }

	void ResolveMessages()
	{
		messageResolver = new MessageResolver();
		AddGameObject(messageResolver);
		messageResolver.SetTransform(container.transform);
        messageResolver.ResolveMessages();
	}

	void Blink()
	{
		DNSoundManager.GetInstance ().PlaySound ("photo");

		blinkPic = Utils.CreateSprite ("white");
		// Stretches the white sprite to FIELD_WIDTH by SCREEN_HEIGHT and fades it in over 0.15 s,
		// and OnBlinkMiddle continues when it is fully white.
		blinkPic.transform.localScale = new Vector3 (Constants.FIELD_WIDTH / blinkPic.bounds.size.x, Constants.SCREEN_HEIGHT / blinkPic.bounds.size.y);
		blinkPic.transform.localPosition = new Vector3 (0, 0, 0);
		blinkPic.color = new Color (1, 1, 1, 0);
		blinkPic.DOFade (1, 0.15f).OnComplete (OnBlinkMiddle);
    }

    void RunPhotoAnim()
	{
        photoPic = new GameObject();

        photoPic.transform.SetParent(container.transform);
        photoPic.transform.localPosition = new Vector3(0, 0, -0.3f);

		GameObject pic = new GameObject ();
        pic.layer = 13;
		Texture2D texture = NativeShare.GetInstance ().GetScreenshotTexture ();
		// Takes a 512x512 square centred vertically: a 1024-high texture gives an offset of 256,
		// and textures 512 or shorter start at 0.
		float offset = ((texture.height - 512) / 2) > 0 ? ((texture.height - 512) / 2) : 0;
        SpriteRenderer renderer = pic.AddComponent<SpriteRenderer>();
        renderer.sprite = Sprite.Create(texture, new Rect(0, offset, 512, 512), new Vector2(0.5f, 0.5f), 1);
        // The screenshot is scaled to 250 units wide. The black border is 3 units larger, and the
        // white frame is 290 wide, 100 taller and shifted down 30.
        float frame_scale_x = 250 / renderer.bounds.size.x;
        renderer.transform.localScale = Vector3.one * frame_scale_x;

        pic.transform.SetParent(photoPic.transform);
        pic.transform.localPosition = new Vector3(0, 0, -0.05f);

        SpriteRenderer border = Utils.CreateSprite("white");
        border.transform.localScale = new Vector3(253 / border.bounds.size.x, (renderer.bounds.size.y + 3) / border.bounds.size.y);
        border.color = new Color(0, 0, 0);
        border.transform.SetParent(photoPic.transform);
        border.transform.localPosition = new Vector3(0, 0, -0.02f);

        SpriteRenderer frame = Utils.CreateSprite("white");
        frame.transform.localScale = new Vector3(290 / frame.bounds.size.x, (renderer.bounds.size.y + 100) / frame.bounds.size.y);
        frame.color = new Color(1, 1, 1);
        frame.transform.SetParent(photoPic.transform);
        frame.transform.localPosition = new Vector3(0, -30, -0.01f);

        float z = -0.3f;
		float delay = 3f;

		// The photo starts tilted 15° at (-150, 200). After 3 s it rotates, shrinks to 0.7 and
		// flies next to the share button, and the hint animation is added when the scale tween
		// ends.
		photoPic.transform.localPosition = new Vector3 (-150, 200, z);
		photoPic.transform.rotation = Quaternion.Euler (0, 0, 15);
		photoPic.transform.DOLocalRotate (Vector3.zero, 0.3f).SetDelay (delay);
		photoPic.transform.DOLocalMove (new Vector3 (buttonShare.transform.localPosition.x + 110, buttonShare.transform.localPosition.y + 80, buttonShare.transform.localPosition.z + 0.3f), 0.5f).SetDelay (delay);
		photoPic.transform.DORotate (new Vector3 (0, 0, -30), 0.5f).SetDelay(delay);
		photoPic.transform.DOScale (Vector3.one * 0.7f, 0.25f).SetDelay (delay).OnComplete (delegate {
			buttonShare.gameObject.AddComponent<DNAnimatorShowScaleHint>();
		});
    }

	void OnBlinkMiddle()
	{
		RunPhotoAnim ();
		blinkPic.DOFade(0, 0.15f);
		NativeShare.GetInstance ().PrepareScreenshotTexture ();
		blinkPic.DOFade (0, 0.15f).OnComplete (delegate {
			blinkPic.gameObject.SetActive (false);
		});
	}

	void OnRestartTouch()
	{
		messageResolver.HideAllLines();
		RunHideGuiTweens();
		PlayState.GetInstance().ScrollToFirstLevel();
		container.transform.DOLocalMoveX (Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).OnComplete (OnMainMenuTransitionComplete);
		scrollingToAnotherState = true;
		KillPhoto ();
	}

	void KillPhoto()
	{
		// Fades every sprite under the photo and the flash, and kills the pending flash timer so a
		// restart within the first 1.5 s does not start the sequence.
		if (photoPic) {
			for (int i = 0; i < photoPic.transform.childCount; i++) {
				SpriteRenderer spr = photoPic.transform.GetChild (i).GetComponent<SpriteRenderer> ();
				spr.DOKill (false);
				spr.DOFade (0, 0.2f);
			}
		}
		if (photoTimer != null) {
			photoTimer.KillObject ();
			photoTimer = null;
		}
		if (blinkPic) {
			blinkPic.DOKill (false);
			blinkPic.DOFade (0, 0.3f);
		}
	}

	public void GoUnlockNewSkin()
	{
		container.transform.DOLocalMoveX(-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).OnComplete(OnUnlockNewSkinTransitionComplete);
		PlayState.GetInstance ().ScrollToEmptyLevel (Constants.OFFSET_RIGHT);
		scrollingToAnotherState = true;
	}

	void OnUnlockNewSkinTransitionComplete()
	{
		int id = GameData.GetInstance().GetRandomSkinID();
		DNStateManager.GetInstance().PopState();
		UnlockNewSkinState state = (UnlockNewSkinState)DNStateManager.GetInstance().PushState("prefabs/states/unlocknewskinstate");
		state.InitData(id);
    }
	void OnMainMenuTransitionComplete()
	{
		DNStateManager.GetInstance().PopState();
		DNStateManager.GetInstance().PushState("prefabs/states/mainmenustate");
	}

	public override void OnAndroidBackTouch ()
	{
		if (lockTime <= 0) {
			OnRestartTouch ();
		}
	}

	public void GoGiftState(int gift_value, MessageResolver.Event come_back_event)
	{
		comeBackEvent = come_back_event;

		// Unlike the other exits, this state is not popped here: it stays under the gift state,
		// which later calls ScrollBack because is_prev_state_lose is true.
		container.transform.DOLocalMoveX (-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME);
		PlayState.GetInstance().ScrollToGiftLevel();
		GiftState state = (GiftState)DNStateManager.GetInstance().PushState("prefabs/states/giftstate");
		state.SetInitData(gift_value, true, ShopState.Section.Skins);
		scrollingToAnotherState = true;
    }

	public void ScrollBack()
	{
		// Kills any running slide first, so the return tween does not compete with the outgoing
		// one.
		container.transform.DOKill(false);
		container.transform.DOLocalMoveX(0, Constants.INTERFACE_TRANSITION_TIME).SetEase(Ease.OutQuart).OnComplete(OnScrollBackFinished);
		PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_LEFT);
		scrollingToAnotherState = true;
    }

	void OnScrollBackFinished()
	{
		// Once the panel is back in place, showed messages receive the stored come-back event, a
		// gold-change message is sent, and the coins panel animates to its new value.
		messageResolver.SendMessageToShowedMessages (comeBackEvent);
		messageResolver.SendMessage (MessageResolver.Event.changeGold);
		coins.RunChangeValueAnimation ();
	}

	void ShowRateWindow()
	{
		if (!scrollingToAnotherState) {
			Utils.TryToShowRate ();
		}
	}

	void OnLeaderboardTouch()
	{
		AchievementsManager.GetInstance ().ShowLeaderboardsUI ();
	}
}
