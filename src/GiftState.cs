/*
 * Gift screen that credits coins up front and then animates them. SetInitData adds and saves the
 * coins. Init starts a timer that spawns gift coins in the play state and reveals the prize 3.8 s
 * later. Leaving returns either to the lose state or to the shop, then pops this state after the
 * interface transition time.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class GiftState : DNGameState 
{
	public DNButtonUpDownIcon buttonBack;
	public SpriteRenderer coinsSprite;
	public Text coinsText;

	int freeCoinsValue;

	DNTimer timer;

	ShopState.Section shopSection = ShopState.Section.Skins;

	bool isPrevStateLose;

	public GiftState():
		base()
	{
    }

	/// <summary>
	/// Coins are added and saved here, before any animation, so backing out early still keeps them.
	/// </summary>
	public void SetInitData(int value, bool is_prev_state_lose, ShopState.Section shop_section = ShopState.Section.Skins)
	{
		isPrevStateLose = is_prev_state_lose;
		shopSection = shop_section;
		freeCoinsValue = value;
		GameData.GetInstance().AddCoins(value);
		coinsText.text = "+" + freeCoinsValue;
		GameData.GetInstance().Save();
    }

	public override void Init()
	{
		coinsText.color = new Color (coinsText.color.r, coinsText.color.g, coinsText.color.b, 0);
		coinsSprite.color = new Color (1, 1, 1, 0);

		buttonBack.SetHandler (OnBackTouch);

		// The first spawn comes after 0.8 s, and SpawnGiftBox then resets the tick time to a
		// random 0.03–0.18 s on each call.
		timer = new DNTimer (SpawnGiftBox, 0.8f, 30);
		AddGameObject (timer);
		AddGameObject (new DNTimer (ShowPrize, 3.8f, 1));
	}

	void SpawnGiftBox()
	{
		timer.SetTickTime (Random.Range (0.03f, 0.18f));
		PlayState.GetInstance().SpawnGiftCoin();
	}

	void OnBackTouch()
	{
		Utils.CheckSheduleLocalNotifications ();
		if (timer != null)
		{
			timer.KillObject ();
		}
		RunHideGuiTweens();
		// A gift from the lose screen scrolls that screen back; otherwise the shop is pushed at
		// the chosen section.
		if (isPrevStateLose)
		{
			LoseState.GetInstance ().ScrollBack ();
		}
		else
		{
			PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);
			ShopState state = (ShopState)DNStateManager.GetInstance ().PushState ("prefabs/states/shopstate");
			state.SetCurrentMenuItem (shopSection);
		}
		AddGameObject(new DNTimer(delegate {
			DNStateManager.GetInstance().PopState();
        }, Constants.INTERFACE_TRANSITION_TIME, 1));
	}

	void ShowPrize()
	{
        coinsText.DOFade(1, 0.4f);
        coinsText.transform.DOLocalMoveY(coinsText.transform.localPosition.y + 50, 0.4f);

        coinsSprite.DOFade(1, 0.4f);
        coinsSprite.transform.DOLocalMoveY(coinsSprite.transform.localPosition.y + 50, 0.4f);
    }
}
