/*
 * Runs the main menu overlay that sits above the play state. Each of the four buttons slides the
 * menu container left, scrolls the play field to an empty level and pushes a sub-state; ScrollBack
 * reverses that slide. A tap that no button consumes starts a run: the menu hides, the play state
 * starts at the tap position, the menu pops itself and the tutorial may be pushed. The
 * transitionNow flag blocks a second start once hiding has begun, and runAfterResume lets
 * OnPopStateOver repeat the same start sequence without a tap.
 */
using DG.Tweening;
using UnityEngine;

public class MainMenuState : DNGameState 
{
    /// <summary>
    /// Set by KillTweensRunHideAnim and not reset anywhere in this class; once true, OnMouseDown
    /// returns early, so the game cannot be started twice while the menu hides.
    /// </summary>
    private bool transitionNow;


    public DNButtonUpDownIcon buttonShop;
    public DNButtonUpDownIcon buttonOptions;
    public GameObject tapToStartLabel;
    public DNButtonUpDownIcon buttonAchievements;
    public DNButtonUpDownIcon buttonHats;
    public GameObject allContainer;
    public SpriteRenderer challengesHint;
    public SpriteRenderer shopHint;

    /// <summary>
    /// Full-screen white flash created by Blink and shared with OnBlinkMiddle, which fades it out
    /// and deactivates it.
    /// </summary>
    SpriteRenderer blinkPic;

    /// <summary>
    /// Assigned in Init, so GetInstance returns null until a menu has been initialised;
    /// OptionsState reaches the menu through it to call ScrollBack.
    /// </summary>
    private static MainMenuState g_instance;

    public static MainMenuState GetInstance()
    {
        return g_instance;
    }

    public override void Init()
    {
        g_instance = this;

        buttonShop.SetHandler(OnShopTouch);
        buttonOptions.SetHandler(OnOptionsTouch);
        buttonAchievements.SetHandler(OnChallengesTouch);
        buttonHats.SetHandler(OnHatsTouch);

        // The challenges hint and both of its pulsing animators are removed when every challenge
        // is completed, when the best score is still 0, or when a challenge has already been
        // played.
        if (GameData.GetInstance().GetChallengesCompleted() == new Challenges().all.Length ||
            GameData.GetInstance().GetBestScore() == 0 || GameData.GetInstance().ChallengePlayed())
        {
            challengesHint.gameObject.SetActive(false);

            Destroy(challengesHint.GetComponent<DNAnimatorShowScaleHint>());
            Destroy(buttonAchievements.GetComponent<DNAnimatorShowScaleHint>());
        }

        // The shop hint shows only with at least 200 coins and some skin still locked; for
        // example, 250 coins with every skin unlocked keeps it hidden.
        shopHint.gameObject.SetActive(GameData.GetInstance().GetCoins() >= 200 && GameData.GetInstance().HasLockedSkins());

        // With no gameplays recorded, all four menu buttons are hidden and the tap label is moved
        // 100 units down, leaving only the start prompt.
        if (GameData.GetInstance().GetGameplays() == 0)
        {
            buttonAchievements.gameObject.SetActive(false);
            buttonOptions.gameObject.SetActive(false);
            buttonShop.gameObject.SetActive(false);
            buttonHats.gameObject.SetActive(false);
            tapToStartLabel.transform.Translate(0f, -100f, 0f);
        }
    }

    private void OnShopTouch()
    {
        // DOKill stops any slide already running on the container, so a new tween does not compete
        // with an old one for the X position.
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).SetEase(Ease.InOutCubic);

        // The play field scrolls right while the menu slides left, and then the target state is
        // pushed above the menu; the hats, challenges and options handlers repeat these three
        // steps with their own prefab path.
        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);

        DNStateManager.GetInstance().PushState("prefabs/states/shopstate");
    }

    private void OnHatsTouch()
    {
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).SetEase(Ease.InOutCubic);

        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);

        DNStateManager.GetInstance().PushState("prefabs/states/selecthatstate");
    }

    /// <summary>
    /// Places the container at the same X the button transitions tween to, keeping its Y and Z,
    /// with no animation.
    /// </summary>
    public void SetOutOfScreen()
    {
        allContainer.transform.DOKill();
        allContainer.transform.localPosition = new Vector3(-Constants.HOR_SCROLL_TRANSITION_VALUE, allContainer.transform.localPosition.y, allContainer.transform.localPosition.z);
    }

    private void OnChallengesTouch()
    {
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).SetEase(Ease.InOutCubic);

        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);

        DNStateManager.GetInstance().PushState("prefabs/states/selectchallengestate");
    }

    private void OnOptionsTouch()
    {
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).SetEase(Ease.InOutCubic);

        PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);

        DNStateManager.GetInstance().PushState("prefabs/states/optionsstate");
    }

    /// <summary>
    /// Tweens the container back to X 0 over the same interface time and scrolls the play field to
    /// its first level; OptionsState calls this before popping itself.
    /// </summary>
    public void ScrollBack()
    {
        allContainer.transform.DOKill();
        allContainer.transform.DOLocalMoveX(0f, Constants.INTERFACE_TRANSITION_TIME).SetEase(Ease.InOutCubic);

        PlayState.GetInstance().ScrollToFirstLevel();
    }

    /// <summary>
    /// The base class sees the tap first, and if it consumes it the menu does nothing; every other
    /// path returns false.
    /// </summary>
    public override bool OnMouseDown(Vector2 pos)
    {
        if (base.OnMouseDown(pos))
            return true;
        
        if (transitionNow)
            return false;

        // Setting transitionNow here makes any further tap return early above.
        KillTweensRunHideAnim();

        PlayState.GetInstance().RunGame(pos);

        PlayState.GetInstance().AddMainMenuAnim(transform);

        // Popping the menu reveals the running play state; if the tutorial is still needed, its
        // state is pushed on top afterwards.
        DNStateManager.GetInstance().PopState();

        if (GameData.GetInstance().NeedShowTutorial())
        {
            DNStateManager.GetInstance().PushState("prefabs/states/tutorialanimationstate");
        }

        return false;
    }

    /// <summary>
    /// Plays the photo sound and fades in a white sprite sized to the field width and screen height
    /// by dividing by its native bounds; at full opacity, after 0.15 s, OnBlinkMiddle runs.
    /// </summary>
    void Blink()
    {
        DNSoundManager.GetInstance().PlaySound("photo", 1f);

        blinkPic = Utils.CreateSprite("white");
        blinkPic.transform.localScale = new Vector3(Constants.FIELD_WIDTH / blinkPic.bounds.size.x,
                                              Constants.SCREEN_HEIGHT / blinkPic.bounds.size.y);
        Utils.InitZ(blinkPic.transform, -0.1f);
        blinkPic.color = new Color(1f, 1f, 1f, 0f);

        blinkPic.DOFade(1f, 0.15f).OnComplete(OnBlinkMiddle);
    }

    /// <summary>
    /// Builds a card from the NativeShare screenshot texture. The photo is scaled to 250 units
    /// wide, so a 1000-pixel texture at 1 pixel per unit gets scale 0.25. Behind it sits a dark
    /// grey frame 260 wide and 10 taller, giving a 5-unit border. The card starts at (150, 200)
    /// tilted -15 degrees, then after 2.5 s tweens over 0.3 s to (0, 30), upright, at scale 0.3.
    /// </summary>
    void RunPhotoAnim()
    {
        GameObject holder = new GameObject();
        holder.transform.SetParent(transform);
        GameObject photo = new GameObject();
        photo.layer = 13;

        Texture2D photoTex = NativeShare.GetInstance().GetScreenshotTexture();

        SpriteRenderer photoSprite = photo.AddComponent<SpriteRenderer>();
        photoSprite.sprite = Sprite.Create(photoTex,
            new Rect(0, 0, photoTex.width, photoTex.height),
            new Vector2(0.5f, 0.5f),
            1f);
        float photoScale = 250f / photoSprite.bounds.size.x;
        photoSprite.transform.localScale = Vector3.one * photoScale;

        photo.transform.SetParent(holder.transform);
        // Inside the holder the photo sits at Z -0.02 and the frame at -0.01, so the two never
        // share a depth.
        photo.transform.localPosition = new Vector3(0f, 0f, -0.02f);

        SpriteRenderer photoFrame = Utils.CreateSprite("white");
        photoFrame.transform.localScale = new Vector3((260) / photoFrame.bounds.size.x,
                                                     (photoSprite.bounds.size.y + 10) / photoFrame.bounds.size.y);
        photoFrame.color = new Color(0.2f, 0.2f, 0.2f);
        photoFrame.transform.SetParent(holder.transform);
        photoFrame.transform.localPosition = new Vector3(0f, 0f, -0.01f);

        float targetZ = 0f;

        holder.transform.localPosition = new Vector3(150, 200, targetZ);
        holder.transform.rotation = Quaternion.Euler(0f, 0f, -15f);

        holder.transform.DOLocalRotate(Vector3.zero, 0.3f).SetDelay(2.5f);
        holder.transform.DOLocalMove(new Vector3(0f, 30f, targetZ), 0.3f).SetDelay(2.5f);
        holder.transform.DOScale(Vector3.one * 0.3f, 0.3f).SetDelay(2.5f);
    }

    /// <summary>
    /// At the flash's peak the photo card is built, the flash starts fading out over 0.15 s and
    /// NativeShare prepares a screenshot texture; when the last fade completes, the flash sprite is
    /// deactivated.
    /// </summary>
    void OnBlinkMiddle()
    {
        RunPhotoAnim();

        blinkPic.DOFade(0f, 0.15f);

        NativeShare.GetInstance().PrepareScreenshotTexture();

        blinkPic.DOFade(0f, 0.15f).OnComplete(()=>{
            blinkPic.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Shared by the tap start and the resume path: it raises the flag first and then runs the base
    /// hide tweens.
    /// </summary>
    public void KillTweensRunHideAnim()
    {
        transitionNow = true;
        RunHideGuiTweens();
    }

    /// <summary>
    /// Android back pushes the quit state above the menu rather than leaving it.
    /// </summary>
    public override void OnAndroidBackTouch()
    {
        DNStateManager.GetInstance().PushState("prefabs/states/quitstate");
    }


    /// <summary>
    /// Set by RunTutorialAfterResume; nothing in this class resets it.
    /// </summary>
    private bool runAfterResume;
    public void RunTutorialAfterResume()
    {
        runAfterResume = true;
    }
    /// <summary>
    /// With the flag set, this repeats the OnMouseDown start sequence, using
    /// Constants.OUT_OF_BOUNDS_POS in place of a tap position.
    /// </summary>
    public override void OnPopStateOver()
    {
        if (runAfterResume)
        {
            KillTweensRunHideAnim();
            PlayState.GetInstance().RunGame(Constants.OUT_OF_BOUNDS_POS);
            PlayState.GetInstance().AddMainMenuAnim(transform);

            DNStateManager.GetInstance().PopState();

            if (GameData.GetInstance().NeedShowTutorial())
            {
                DNStateManager.GetInstance().PushState("prefabs/states/tutorialanimationstate");
            }
        }
    }

    private void ReportCommonHatActions()
    {        
    }
}
