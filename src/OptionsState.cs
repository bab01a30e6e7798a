/// <summary>
/// Options panel pushed from the main menu. Init wires five handlers, moves the tutorial button
/// into the no-ads button's position and hides the achievements, IAP and no-ads buttons. Credits
/// pushes the credits state, or adds 1000 coins instead when DEBUG_MODE is on. Tutorial marks the
/// tutorial as needed and pushes its transition state. Back, and Android back, slides the main menu
/// home, runs the hide tweens and schedules PopState through a DNTimer after
/// INTERFACE_TRANSITION_TIME, the same duration as the menu slide.
/// </summary>
public class OptionsState : DNGameState
{
    public DNButtonUpDownIcon buttonCredits;
    public DNButtonSound buttonSound;
    public DNButtonUpDownIcon buttonIAP;
    public DNButtonUpDownText buttonNoAds;
    public DNButtonUpDownText buttonTutorial;
    public DNButtonUpDownIcon buttonBack;
    public DNButtonUpDownIcon buttonAchievements;
    public DNButtonVibration buttonVibration;

    public UnityEngine.GameObject settingsLabel;

    public override void Init()
    {
        buttonCredits.SetHandler(OnCreditsTouch);
        buttonNoAds.SetHandler(OnNoAdsTouch);
        buttonTutorial.SetHandler(OnTutorialTouch);
        buttonBack.SetHandler(OnBackTouch);
        buttonAchievements.SetHandler(OnAchievemetsTouch);

        // The tutorial button takes the place of the no-ads button, which is hidden just below.
        buttonTutorial.transform.localPosition = buttonNoAds.transform.localPosition;

        buttonAchievements.gameObject.SetActive(false);
        buttonIAP.gameObject.SetActive(false);
        buttonNoAds.gameObject.SetActive(false);
    }

    void OnAchievemetsTouch()
    {
        AchievementsManager.GetInstance().ShowAchievementsUI();
    }

    void OnCreditsTouch()
    {
        if (Constants.DEBUG_MODE)
        {
            GameData.GetInstance().AddCoins(1000);
        }
        else
        {
            DNStateManager.GetInstance().PushState("prefabs/states/creditsstate");
        }
    }

    void OnNoAdsTouch()
    {
        BillingManager.GetInstance().BuyItem("YOUR_REMOVE_ADS_PRODUCT_ID", delegate
        {
            GameData.GetInstance().RemoveAds();
        });
    }

    void OnTutorialTouch()
    {
        GameData.GetInstance().SetNeedShowTutorial();
        DNStateManager.GetInstance().PushState<TutorialTransitionState>();
    }

    void OnBackTouch()
    {
        MainMenuState.GetInstance().ScrollBack();
        RunHideGuiTweens();
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, Constants.INTERFACE_TRANSITION_TIME, 1));
    }

    public override void OnAndroidBackTouch()
    {
        OnBackTouch();        
    }
}
