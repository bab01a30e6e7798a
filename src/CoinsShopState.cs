/*
 * Coin shop page that runs alongside the shop state. Init shows four product prices and ties each
 * button to a purchase whose billing callback credits a fixed coin pack. Touches are forwarded to
 * the shop state. Going back scrolls this container away while the main menu and the shop scroll
 * back, and pops the state when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;


using DG.Tweening;

public class CoinsShopState : DNGameState 
{
	public GameObject allContainer;
	public Text price1;
    public Text price2;
    public Text price3;
    public Text price4;

    public DNGuiObject buttonCoins1;
    public DNGuiObject buttonCoins2;
    public DNGuiObject buttonCoins3;
    public DNGuiObject buttonCoins4;

    public DNGuiObject buttonBack;

	public CoinsShopState():
		base()
	{
	}

	public override void Init()
	{
		base.Init ();

		// The price text comes from the billing manager and its width varies, so each one is
		// passed through FitText below.
		price1.text = BillingManager.GetInstance ().GetProductPrice ("com.talrinix.game.free.gibbets3.stars1");
        price2.text = BillingManager.GetInstance().GetProductPrice("com.talrinix.game.free.gibbets3.stars2");
        price3.text = BillingManager.GetInstance().GetProductPrice("com.talrinix.game.free.gibbets3.stars3");
        price4.text = BillingManager.GetInstance().GetProductPrice("com.talrinix.game.free.gibbets3.stars4");

        FitText(price1);
        FitText(price2);
        FitText(price3);
        FitText(price4);

        buttonBack.SetHandler(GoMainMenu);

        buttonCoins1.SetHandler(delegate {
            // Coins are added in the callback passed to BuyItem, not when the button is tapped.
            BillingManager.GetInstance().BuyItem("com.talrinix.game.free.gibbets3.stars1", delegate {
                OnBuyPack(1000);
			});
        });

        buttonCoins2.SetHandler(delegate {
            BillingManager.GetInstance().BuyItem("com.talrinix.game.free.gibbets3.stars2", delegate {
				OnBuyPack(2400);
			});
        });

        buttonCoins3.SetHandler(delegate {
            BillingManager.GetInstance().BuyItem("com.talrinix.game.free.gibbets3.stars3", delegate {
				OnBuyPack(6750);
			});
        });

        buttonCoins4.SetHandler(delegate {
            BillingManager.GetInstance().BuyItem("com.talrinix.game.free.gibbets3.stars4", delegate {
				OnBuyPack(15000);
			});
        });
    }

    void FitText(Text text)
    {
        // Shrinks the text uniformly to a 230-unit width: a preferredWidth of 460 gives scale 0.5,
        // and narrower texts keep their scale.
        if (text.preferredWidth > 230)
        {
            float value = 230 / text.preferredWidth;
            text.transform.localScale = new Vector3(value, value);
        }
    }

	void OnBuyPack(int value)
	{
		DNSoundManager.GetInstance ().PlaySound ("buy");
		GameData.GetInstance().AddCoins(value);
		// The shop's coin panel is refreshed only while this state is on top, but the coins are
		// saved either way.
		if(DNStateManager.GetInstance().GetTopState() == this)
			ShopState.GetInstance().coinsPanel.SetValue(GameData.GetInstance().GetCoins());
		GameData.GetInstance().Save();
	}

	public override bool OnMouseUp(Vector2 pos)
	{
		base.OnMouseUp (pos);
		// The base handler's result is dropped, and the shop state's answer decides whether the
		// touch was handled.
		return ShopState.GetInstance().OnMouseUp (pos);
    }

	public override bool OnMouseDown(Vector2 pos)
	{
		base.OnMouseDown (pos);
		return ShopState.GetInstance().OnMouseDown (pos);
    }

    public void GoMainMenu()
	{
		DisableAllButtons ();
		MainMenuState.GetInstance ().ScrollBack ();
		allContainer.transform.DOLocalMoveX (Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).OnComplete (DNStateManager.GetInstance().PopState);
		ShopState.GetInstance().GoMainMenu();
	}
}
