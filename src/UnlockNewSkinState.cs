/*
 * Presents a newly bought skin: InitData charges 200 coins and makes the skin current and
 * unlocked, then after 0.8 seconds plays a sound and reports progress. The play button does
 * nothing until then; afterwards it slides the panel out and replaces this state with the main
 * menu.
 */
using UnityEngine;
using DG.Tweening;

public class UnlockNewSkinState : DNGameState
{

	public DNButtonUpDownIcon buttonShare;
	public DNButtonUpDownIcon buttonPlay;
	public GameObject raysContainer;
	public SpriteRenderer skin;
	public GameObject container;


	private bool showed = false;

	public void InitData(int skin_id)
	{

		// For skin_id 3 the path is skins/skin_3/t-shirt_3.
		skin.sprite = Resources.Load<Sprite>("skins/skin_" + skin_id + "/t-shirt_" + skin_id);

		GameData.GetInstance().AddCoins(-200);
		GameData.GetInstance().SetCurrentSkin(skin_id);
		GameData.GetInstance().UnlockNewSkin(skin_id);

		AddGameObject(new DNTimer( OnShowSkinFinished, 0.8f, 1));

		buttonShare.gameObject.SetActive(false);

	}

	void OnShowSkinFinished()
	{
		DNSoundManager.GetInstance().PlaySound ("new_skin", 0.5f);
		showed = true;

		GameData.GetInstance().ReportHatChallengeAction( HatChallengeAction.unlockSkin, GameData.GetInstance().GetUnlockedSkinsCount() );
		GameData.GetInstance().CheckNewHatUnlocked(false);
	}

	public override void ForceUpdateLogic (float dt)
	{
		base.ForceUpdateLogic (dt);

		// The rotation is scaled by frame time, so the rays turn 10 degrees per second at any
		// frame rate.
		raysContainer.transform.Rotate(0,0, dt*10);
	}

	public override void Init ()
	{
		buttonPlay.SetHandler(OnPlayTouch);
	}

	void OnPlayTouch()
	{
		if( showed )
		{
			// go to play state
			RunHideGuiTweens();

			container.transform.DOLocalMoveX(Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).SetEase(Ease.OutQuart);

			PlayState.GetInstance().ScrollToFirstLevel();

			// Waits the same INTERFACE_TRANSITION_TIME as the slide, so the menu appears only once
			// the slide ends.
			AddGameObject(new DNTimer(ChangeToMainMenuState, Constants.INTERFACE_TRANSITION_TIME, 1));

		}
	}

	void ChangeToMainMenuState()
	{
		DNStateManager.GetInstance().PopState();
		DNStateManager.GetInstance().PushState("prefabs/states/mainmenustate");
	}

}
