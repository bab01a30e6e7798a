/*
 * Shows four upgrade tracks over the shop, each with a level bar, a price label and a buy button.
 * It borrows ShopState's coin panel and forwards pointer input to ShopState. Init fills every
 * track from GameData. Each buy handler compares coins with the next price; it either buys and
 * then refreshes its track and the coin display, or shakes the coin panel. Leaving slides the
 * container away and pops the state once the slide completes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UpgradesState : DNGameState
{

	public GameObject allContainer;	
	public DNGuiObject buttonBack;
	public CoinsPanel coinsPanel;
	public UpgradesBar armorUpgradeBar;
	public DNGuiObject buttonBuyArmor;
	public Text armorBuyPrice;
	public UpgradesBar aimUpgradeBar;
	public DNGuiObject buttonBuyAim;
	public Text aimBuyPrice;
	public UpgradesBar healthUpgradeBar;
	public DNGuiObject buttonBuyHealth;
	public Text healthBuyPrice;
	public UpgradesBar rainbowUpgradeBar;
	public DNGuiObject buttonBuyRainbow;
	public Text rainbowBuyPrice;

	public override void Init ()
	{
		base.Init();

		// Uses the shop's panel, so coin changes made here appear on the same display.
		coinsPanel = ShopState.GetInstance().coinsPanel;
		buttonBack.SetHandler(GoMainMenu);

		UpdateArmorButton();
		UpdateAimButton();
		UpdateHealthButton();
		UpdateRainbowButton();

		buttonBuyArmor.SetHandler(OnArmorBuyTouch);
		buttonBuyAim.SetHandler(OnAimBuyTouch);
		buttonBuyHealth.SetHandler(OnHealthBuyTouch);
		buttonBuyRainbow.SetHandler(OnRainbowBuyTouch);
	}

	public override bool OnMouseUp(Vector2 pos)
	{
		// The base handler still runs, but only ShopState's result is returned.
		base.OnMouseUp (pos);
		return ShopState.GetInstance().OnMouseUp(pos);
	}

	public override bool OnMouseDown (Vector2 pos)
	{
		base.OnMouseDown (pos);
		return ShopState.GetInstance().OnMouseDown(pos);
	}

	private void GoMainMenu()
	{
		// Buttons are disabled first, so no purchase or second exit can fire during the slide.
		DisableAllButtons();
		MainMenuState.GetInstance().ScrollBack();
		// The pop is deferred until the tween completes, so the state stays alive while it
		// animates.
		allContainer.transform.DOLocalMoveX(Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).OnComplete(DNStateManager.GetInstance().PopState);

		ShopState.GetInstance().GoMainMenu();
	}

	public override void OnAndroidBackTouch ()
	{
		GoMainMenu();
	}

	// upgrades functions

	private void UpdateArmorButton()
	{
		int lvl = GameData.GetInstance().GetArmorUpgradeLevel();
		armorUpgradeBar.SetValue(lvl);
		// Levels below 4 show the next price; at 4 or above the buy button is hidden, so a
		// purchase that reaches 4 removes the button on this refresh.
		if( lvl < 4 )
			armorBuyPrice.text = GameData.GetInstance().GetNextArmorUpgradePrice().ToString();
		else
			buttonBuyArmor.gameObject.SetActive(false);
	}

	public void OnArmorBuyTouch()
	{
		// Example: with 150 coins and a price of 200 the check fails and the panel shakes instead.
		if( GameData.GetInstance().GetCoins() >= GameData.GetInstance().GetNextArmorUpgradePrice() )
		{
			DNSoundManager.GetInstance().PlaySound ("buy", 1);
			GameData.GetInstance().BuyArmorUpgrade();
			UpdateArmorButton();
			// Reads the total back from GameData after buying, so the panel reflects whatever the
			// purchase changed.
			coinsPanel.SetValue(GameData.GetInstance().GetCoins());
			GameData.GetInstance().CheckNewHatUnlocked(false);
		}
		else
		{
			// Completing any running tween first snaps the panel to its end position, so repeated
			// failed taps don't stack shakes; the shake lasts 0.3 s with strength 20, vibrato 10
			// and no randomness, and fades out.
			coinsPanel.transform.DOComplete(false);
			coinsPanel.transform.DOShakePosition(0.3f, 20, 10, 0, false, true);
		}

	}

	private void UpdateAimButton()
	{
		int lvl = GameData.GetInstance().GetAimUpgradeLevel();
		aimUpgradeBar.SetValue(lvl);
		if( lvl < 4 )
			aimBuyPrice.text = GameData.GetInstance().GetNextAimUpgradePrice().ToString();
		else
			buttonBuyAim.gameObject.SetActive(false);
	}

	public void OnAimBuyTouch()
	{
		if( GameData.GetInstance().GetCoins() >= GameData.GetInstance().GetNextAimUpgradePrice() )
		{
			DNSoundManager.GetInstance().PlaySound ("buy", 1);
			GameData.GetInstance().BuyAimUpgrade();
			UpdateAimButton();
			coinsPanel.SetValue(GameData.GetInstance().GetCoins());
			GameData.GetInstance().CheckNewHatUnlocked(false);
		}
		else
		{
			coinsPanel.transform.DOComplete(false);
			coinsPanel.transform.DOShakePosition(0.3f, 20, 10, 0, false, true);
		}
	}

	private void UpdateHealthButton()
	{
		int lvl = GameData.GetInstance().GetHealthUpgradeLevel();
		healthUpgradeBar.SetValue(lvl);
		if( lvl < 4 )
			healthBuyPrice.text = GameData.GetInstance().GetNextHealthUpgradePrice().ToString();
		else
			buttonBuyHealth.gameObject.SetActive(false);
	}

	public void OnHealthBuyTouch()
	{
		// Same check, buy and refresh sequence as armor, applied to the health track.
		if( GameData.GetInstance().GetCoins() >= GameData.GetInstance().GetNextHealthUpgradePrice() )
		{
			DNSoundManager.GetInstance().PlaySound ("buy", 1);
			GameData.GetInstance().BuyHealthUpgrade();
			UpdateHealthButton();
			coinsPanel.SetValue(GameData.GetInstance().GetCoins());
			GameData.GetInstance().CheckNewHatUnlocked(false);
		}
		else
		{
			coinsPanel.transform.DOComplete(false);
			coinsPanel.transform.DOShakePosition(0.3f, 20, 10, 0, false, true);
		}
	}

	private void UpdateRainbowButton()
	{
		int lvl = GameData.GetInstance().GetRainbowUpgradeLevel();
		rainbowUpgradeBar.SetValue(lvl);
		if( lvl < 4 )
			rainbowBuyPrice.text = GameData.GetInstance().GetNextRainbowUpgradePrice().ToString();
		else
			buttonBuyRainbow.gameObject.SetActive(false);
	}
	
	public void OnRainbowBuyTouch()
	{
		// The rainbow track has the same level cap of 4 and the same failure shake as the other
		// three.
		if( GameData.GetInstance().GetCoins() >= GameData.GetInstance().GetNextRainbowUpgradePrice() )
		{
			DNSoundManager.GetInstance().PlaySound ("buy", 1);
			GameData.GetInstance().BuyRainbowUpgrade();
			UpdateRainbowButton();
			coinsPanel.SetValue(GameData.GetInstance().GetCoins());
			GameData.GetInstance().CheckNewHatUnlocked(false);
		}
		else
		{
			coinsPanel.transform.DOComplete(false);
			coinsPanel.transform.DOShakePosition(0.3f, 20, 10, 0, false, true);
		}
	}

}
