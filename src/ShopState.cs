/*
 * Runs the shop screen, whose tab buttons switch between upgrades, skins and stars. Each tab
 * pushes its own sub-state on top of this one through DNStateManager, first popping any sub-state
 * already above. The chosen tab is held in a static field, so it outlives this instance, and Init
 * reopens the same section. Each logic tick refreshes the exclamation markers that flag affordable
 * items. The leaving methods slide allContainer sideways with DOTween while states are popped or
 * pushed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class ShopState : DNGameState
{
	public enum Section
	{
		Upgrades = 0,
		Skins = 1,
		Stars = 2
	}

	public GameObject allContainer;
	public CoinsPanel coinsPanel;
	/// <summary>
	/// Set in Init and returned by GetInstance, so the sub-states can reach this shop.
	/// </summary>
	private static ShopState instance = null;

	public DNRadioButton buttonUpgrades;
	public DNRadioButton buttonSkins;
	public DNRadioButton buttonStars;

	public DNButtonCoinsForAds buttonCoinsForAds;

	public SpriteRenderer exclamationSkins;
	public SpriteRenderer exclamationUpgrades;


	private DNTimer buttonAdsTimer;

	private bool buttonAdsShowed = false;

	/// <summary>
	/// Static, so a newly created shop opens on whichever tab was last chosen, and Skins before any
	/// choice.
	/// </summary>
	private static Section currentMenuItem = Section.Skins;

	public void SetCurrentMenuItem(Section section)
	{
		currentMenuItem = section;
	}

	public static ShopState GetInstance()
	{
		return instance;
	}

	public override void Init()
	{
		base.Init();
		// The instance must be set before the tab handlers run, because the sub-states pushed from
		// SetSection below call GetInstance during their own Init.
		instance = this;

		this.buttonUpgrades.SetHandler(delegate
		{
			OnUpgradesTouch(false);
		});
		this.buttonSkins.SetHandler(delegate
		{
			OnSkinsTouch(false);
		});
		this.buttonStars.SetHandler(delegate
		{
			OnStarsTouch(false);
		});

		CheckAvailablePurchases();

		// Passes force=true to the touch handler, so its sub-state is pushed even though the
		// stored section already matches, and no click sound plays.
		this.SetSection(currentMenuItem);

		// Kills tweens on these two buttons before hiding them, so no running animation acts on
		// them afterwards.
		DOTween.Kill(this.buttonCoinsForAds);
		DOTween.Kill(this.buttonStars);
		this.buttonStars.gameObject.SetActive(false);
		this.buttonCoinsForAds.gameObject.SetActive(false);
	}

	private void SetSection(Section section)
	{
		switch (currentMenuItem)
		{
			case Section.Upgrades:
                OnUpgradesTouch(true);
                break;
			case Section.Skins:
				OnSkinsTouch(true);
                break;
			case Section.Stars:
				OnStarsTouch(true);
                break;
		}
	}

	/// <summary>
	/// Slides the container left, pops two states, scrolls the play state to the gift level and
	/// pushes the gift state. The current tab is passed on so the gift state can get back to it.
	/// </summary>
	public void GoGiftState(int gift_value)
	{
		this.allContainer.transform.DOLocalMoveX(-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME, false);
		DNStateManager.GetInstance().PopState();
		DNStateManager.GetInstance().PopState();
		PlayState.GetInstance().ScrollToGiftLevel();
		((GiftState)DNStateManager.GetInstance().PushState("prefabs/states/giftstate")).SetInitData(gift_value, false, currentMenuItem);
	}

	/// <summary>
	/// The skins marker uses the same test as SkinsState.OnUnlockTouch: a locked skin exists and at
	/// least 200 coins are held. The null checks let either marker be left unassigned.
	/// </summary>
	public void CheckAvailablePurchases()
	{
		bool hasAvailableUpgrades = GameData.GetInstance().HasUpgradeToUnlock();
		bool hasAvailableSkins = GameData.GetInstance().HasLockedSkins() && GameData.GetInstance().GetCoins() >= 200;
		if (this.exclamationUpgrades)
		{
			this.exclamationUpgrades.gameObject.SetActive(hasAvailableUpgrades);
		}
		if (this.exclamationSkins)
		{
			this.exclamationSkins.gameObject.SetActive(hasAvailableSkins);
		}
	}

	/// <summary>
	/// Runs every tick, so the markers follow coin changes at once.
	/// </summary>
	public override void ForceUpdateLogic(float dt)
	{
		base.ForceUpdateLogic(dt);
		if (this.buttonAdsTimer != null)
		{
			this.buttonAdsTimer.UpdateLogic(dt);
		}
		CheckAvailablePurchases();
	}

	public void GoMainMenu()
	{
		// Pops this state only when the slide finishes, so the exit animation plays in full.
		this.allContainer.transform.DOLocalMoveX(Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME, false).OnComplete(DNStateManager.GetInstance().PopState);
    }

	public void ScrollAllContainerLeft()
	{
		this.allContainer.transform.DOLocalMoveX(-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME, false);
	}

	/// <summary>
	/// A repeated tap on the active tab does nothing. force bypasses that check and the sound. If
	/// another state sits on top, it is taken to be the previous section's sub-state and is popped
	/// before the new one is pushed, so only one section sits above the shop.
	/// </summary>
	private void OnUpgradesTouch(bool force)
	{
		if (currentMenuItem == Section.Upgrades && !force)
		{
			return;
		}
		if (!force)
		{
			DNSoundManager.GetInstance().PlaySound("click", 1f);
		}
		ShopState.currentMenuItem = Section.Upgrades;
		this.buttonUpgrades.Select(true);
		this.buttonSkins.Select(false);
		this.buttonStars.Select(false);
		if (DNStateManager.GetInstance().GetTopState() != this)
		{
			DNStateManager.GetInstance().PopState();
		}
		DNStateManager.GetInstance().PushState("prefabs/states/upgradesstate");
	}

	private void OnSkinsTouch(bool force)
	{
		if (currentMenuItem == Section.Skins && !force)
		{
			return;
		}
		if (!force)
		{
			DNSoundManager.GetInstance().PlaySound("click", 1f);
		}
		ShopState.currentMenuItem = Section.Skins;
		this.buttonUpgrades.Select(false);
		this.buttonSkins.Select(true);
		this.buttonStars.Select(false);
		if (DNStateManager.GetInstance().GetTopState() != this)
		{
			DNStateManager.GetInstance().PopState();
		}
		DNStateManager.GetInstance().PushState("prefabs/states/skinsstate");
	}

	private void OnStarsTouch(bool force)
	{
		if (currentMenuItem == Section.Stars && !force)
		{
			return;
		}
		if (!force)
		{
			DNSoundManager.GetInstance().PlaySound("click", 1f);
		}
		ShopState.currentMenuItem = Section.Stars;
		this.buttonUpgrades.Select(false);
		this.buttonSkins.Select(false);
		this.buttonStars.Select(true);
		if (DNStateManager.GetInstance().GetTopState() != this)
		{
			DNStateManager.GetInstance().PopState();
		}
		DNStateManager.GetInstance().PushState("prefabs/states/coinsshopstate");
	}
}
