/*
 * Shows every skin as a horizontal carousel of icons placed iconsDistanceX apart on skinsLayer.
 * Moving the layer to -index*iconsDistanceX centres an icon. Dragging moves the layer, and
 * releasing it flings it with a speed that decays until it snaps onto an icon. Each frame the icon
 * nearest the centre becomes current and grows to full size, with its outline alpha following its
 * scale. The buttons are updated to match whether that skin is unlocked. Play selects the skin and
 * Unlock starts the unlock flow. Input is forwarded to ShopState, and the flags showing and
 * hidding block dragging while the intro or exit animation runs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SkinsState : DNSwipableGameState
{
	public GameObject allContainer;
	public DNGuiObject buttonPlay;
	public DNGuiObject buttonLock;
	public DNGuiObject buttonUnlock;
	public DNGuiObject buttonLike;
	public DNGuiObject buttonBack;
	public CoinsPanel coinsPanel;

	/// <summary>
	/// Parallel lists indexed by skin ID: icon object, unlocked flag and outline renderer.
	/// </summary>
	private List<GameObject> icons = new List<GameObject>();
	private List<bool> iconsUnlocked = new List<bool>();
	private List<SpriteRenderer> outlines = new List<SpriteRenderer>();
	private bool showing = true;
	private float touchPoint = 0f;
	private int currentIcon = 0;
	public Transform skinsLayer;
	private float speedX = 0f;
	/// <summary>
	/// Deceleration in units per second squared applied to a fling.
	/// </summary>
	private float accelX = 2500f;
	private float oldLayerX = 0f;
	private const float maxSpeed = 2000f;
	private const float minSpeed = 350f;
	private const float iconsDistanceX = 200f;
	private const float minIconScale = 0.5f;
	private const float maxIconScale = 1f;

	private bool scrolling = false;
	private bool hidding = false;

	/// <summary>
	/// Builds one icon and one outline per skin at x = i*200, so skin 3 sits at x=600. Locked skins
	/// use the shared lock sprite. All icons start at half scale and the outlines start
	/// transparent, except the current skin, which starts full size with a visible outline.
	/// </summary>
	public override void Init()
	{
		base.Init();
		this.coinsPanel = ShopState.GetInstance().coinsPanel;
		this.currentIcon = GameData.GetInstance().GetCurrentSkinID();
        for (int i = 0; i < GameData.GetInstance().TotalSkinsCount(); i++)
        {
            Sprite skinImage = null;
            bool unlocked = GameData.GetInstance().IsSkinUnlocked(i);
            skinImage = Resources.Load<Sprite>((unlocked ? "skins/skin_" + i + "/t-shirt_" + i : "skins/t-shirt_lock"));
            GameObject icon = new GameObject();
            icon.transform.SetParent(this.skinsLayer);
            icon.AddComponent<SpriteRenderer>().sprite = skinImage;
            icon.transform.localPosition = new Vector3(i * iconsDistanceX, 0f);
            icon.transform.localScale = Vector3.one * minIconScale;
            GameObject outlineObject = new GameObject();
            SpriteRenderer spriteRenderer = outlineObject.AddComponent<SpriteRenderer>();
            spriteRenderer.transform.SetParent(this.skinsLayer);
            spriteRenderer.sprite = Resources.Load<Sprite>("skins/t-shirt_outline");
            spriteRenderer.transform.localPosition = new Vector3(i * iconsDistanceX, 0f, 0.01f);
            spriteRenderer.color = new Color(1f, 1f, 1f, 0f);
            this.outlines.Add(spriteRenderer);
            this.icons.Add(icon);
            this.iconsUnlocked.Add(unlocked);
        }
        this.icons[this.currentIcon].transform.localScale = Vector3.one * maxIconScale;
        this.outlines[this.currentIcon].color = new Color(1f, 1f, 1f, 1f);
        this.ShowSkins();
        this.buttonPlay.SetHandler(this.OnPlayTouch);
        this.buttonBack.SetHandler(this.GoMainMenu);
        this.buttonLike.SetHandler(this.OnLikeTouch);
        this.buttonUnlock.SetHandler(this.OnUnlockTouch);
        this.CalcButtonsVisible();
        this.UpdateLogic(0f);
	}

    private void ShowSkins()
    {
        foreach (GameObject icon in this.icons)
        {
            SpriteRenderer iconRenderer = icon.GetComponent<SpriteRenderer>();
            iconRenderer.color = new Color(1f, 1f, 1f, 0f);
            iconRenderer.DOFade(1f, 0.7f).SetDelay(0.4f);
        }
        foreach (SpriteRenderer outline in this.outlines)
        {
            outline.color = new Color(1f, 1f, 1f, 0f);
        }
        this.outlines[this.currentIcon].DOFade(1f, 0.7f);
        // The layer starts six icons (1200 units) to one side and slides to the current skin after
        // a 0.4 s delay. showing stays true until the slide completes, so input waits. For
        // example, with skin 2 in the first half it starts at -400-1200=-1600.
        float targetX = -(float)this.currentIcon * iconsDistanceX;
        float x = GameData.GetInstance().IsCurrentSkinInFirstHalf() ? (targetX - iconsDistanceX * 6f) : (targetX + iconsDistanceX * 6f);
        this.skinsLayer.transform.localPosition = new Vector3(x, this.skinsLayer.transform.localPosition.y);
        this.skinsLayer.transform.DOMoveX(targetX, 0.7f, false).OnComplete(delegate ()
        {
            this.showing = false;
        }).SetDelay(0.4f);
    }

    private void CalcButtonsVisible()
    {
        // Guards the list lookups below against an index outside the icon range.
        if (currentIcon >= this.icons.Count || currentIcon <= -1)
        {
            return;
        }
        if (currentIcon - 1 == -10)
        {
            if (!this.iconsUnlocked[this.currentIcon])
            {
                this.buttonLock.gameObject.SetActive(false);
                this.buttonPlay.gameObject.SetActive(false);
                this.buttonLike.gameObject.SetActive(true);
                return;
            }
            this.buttonLock.gameObject.SetActive(false);
            this.buttonPlay.gameObject.SetActive(true);
            this.buttonLike.gameObject.SetActive(false);
        }
        else
        {
            // An owned outfit shows the play button, a locked one the lock button.
            if (this.iconsUnlocked[this.currentIcon])
            {
                this.buttonLock.gameObject.SetActive(false);
                this.buttonPlay.gameObject.SetActive(true);
                this.buttonLike.gameObject.SetActive(false);
                return;
            }
            this.buttonLock.gameObject.SetActive(true);
            this.buttonPlay.gameObject.SetActive(false);
            this.buttonLike.gameObject.SetActive(false);
        }
    }

    public override void OnMouseMove(Vector2 pos)
    {
        base.OnMouseMove(pos);
        if (this.hidding || this.showing)
        {
            return;
        }
        if (this.scrolling)
        {
            // Follows the finger: layer x = x at touch-down + finger travel, so a 50-unit drag
            // from -400 gives -350.
            this.skinsLayer.transform.localPosition = new Vector3(this.oldLayerX + pos.x - this.touchPoint, this.skinsLayer.transform.localPosition.y, this.skinsLayer.transform.localPosition.z);
        }
        this.OnUpdateLayerPos();
	}

	public override bool OnMouseUp(Vector2 pos)
	{
		base.OnMouseUp(pos);
		if (this.hidding || this.showing)
		{
			return ShopState.GetInstance().OnMouseUp(pos);
		}
		if (this.scrolling)
		{
            // The release speed is the measured swipe speed times 2.5, then clamped to ±2000.
            speedX = CalcSpeed().x * 2.5f;
        }
		this.scrolling = false;
		if (speedX > maxSpeed)
		{
			speedX = maxSpeed;
		}
		if (speedX < -maxSpeed)
		{
			speedX = -maxSpeed;
		}
        // A slow release below 350 does not fling. It snaps onto the current icon instead, over
        // 0.8 s with OutQuint.
        if (System.Math.Abs(speedX) < minSpeed && !this.hidding)
        {
            this.speedX = 0f;
            this.SetCurrentIconWithAnim(this.currentIcon);
		}
		return ShopState.GetInstance().OnMouseUp(pos);
	}

	public override bool OnMouseDown(Vector2 pos)
	{
		base.OnMouseDown(pos);
		// A drag starts only if no lock, play or back button took the press. DOKill stops any snap
		// tween, and the start positions are stored for OnMouseMove.
		if (!this.hidding && !this.showing && !this.buttonLock.OnMouseDown(pos) && !this.buttonPlay.OnMouseDown(pos) && !this.buttonBack.OnMouseDown(pos))
		{
			this.skinsLayer.transform.DOKill();
			this.scrolling = true;
			this.oldLayerX = this.skinsLayer.transform.localPosition.x;
			this.touchPoint = pos.x;
		}
		return ShopState.GetInstance().OnMouseDown(pos);
	}

	public void SetCurrentIconWithAnim(int icon)
	{
		this.currentIcon = icon;
		this.skinsLayer.transform.DOKill();
		this.skinsLayer.transform.DOMoveX(-this.currentIcon * iconsDistanceX, 0.8f, false).SetEase(Ease.OutQuint);
		this.CalcButtonsVisible();
	}

	public void SetCurrentIcon(int icon)
	{
		// Called every frame from OnUpdateLayerPos, so the button states are recomputed only when
		// the nearest icon changes.
		if (this.currentIcon == icon)
		{
			return;
		}
		this.currentIcon = icon;
		this.CalcButtonsVisible();
	}

	public override void UpdateLogic(float dt)
	{
		base.UpdateLogic(dt);
		if (this.hidding || this.showing)
		{
			return;
		}
		if (!this.scrolling && this.speedX != 0f)
		{
            if (this.speedX > 0f)
            {
                // Decelerates by 2500 per second, e.g. 1000 drops to 750 in a 0.1 s frame. Speed
                // never falls below 315 (minSpeed-35) in magnitude, so a fling keeps moving until
                // the snap below stops it.
                this.speedX -= dt * this.accelX;
                if (this.speedX < minSpeed - 35f)
                {
                    this.speedX = minSpeed - 35f;
                }
            }
			else
            {
                this.speedX += dt * this.accelX;
                if (this.speedX > -minSpeed + 35f)
                {
                    this.speedX = -minSpeed + 35f;
                }
            }
            // Slot = ceil(-x/200). When the layer crosses a slot boundary at under 350 units per
            // second, it jumps to the current icon's position and stops.
            int prevBox = (int)System.Math.Ceiling(-this.skinsLayer.transform.localPosition.x / iconsDistanceX);
			this.skinsLayer.transform.localPosition = new Vector3(this.speedX * dt + this.skinsLayer.transform.localPosition.x, this.skinsLayer.transform.localPosition.y, this.skinsLayer.transform.localPosition.z);
            int currentBox = (int)System.Math.Ceiling(-this.skinsLayer.transform.localPosition.x / iconsDistanceX);
            if (prevBox != currentBox && System.Math.Abs(speedX) < minSpeed)
            {
                this.skinsLayer.transform.localPosition = new Vector3(-currentIcon * iconsDistanceX, this.skinsLayer.transform.localPosition.y, this.skinsLayer.transform.localPosition.z);
                this.speedX = 0f;
            }
		}
		this.OnUpdateLayerPos();
		for (int i = 0; i < this.icons.Count; i++)
		{
			
			if (this.currentIcon == i)
			{
				if (this.icons[i].transform.localScale.x < maxIconScale)
				{
					// Scale moves 6 units per second, so a full change from 0.5 to 1 takes about
					// 0.083 s.
					this.icons[i].transform.localScale += Vector3.one * 6f * 1f * dt;
				}
				else
				{
					this.icons[i].transform.localScale = Vector3.one * maxIconScale;
                }
            }
            else
            {
                if (this.icons[i].transform.localScale.x > minIconScale)
                {
					this.icons[i].transform.localScale -= Vector3.one * 6f * 1f * dt;
				}
				else
				{
					this.icons[i].transform.localScale = Vector3.one * minIconScale;
                }
            }
			// Outline alpha maps scale from 0.5-1 onto 0-1, e.g. scale 0.75 gives alpha 0.5.
			float a = (this.icons[i].transform.localScale.x - minIconScale) / (maxIconScale - minIconScale);
			this.outlines[i].color = new Color(1f, 1f, 1f, a);
		}
	}

	private void OnUpdateLayerPos()
	{
		// Nearest icon = round(-x/200), clamped to valid indices, e.g. x=-530 gives 2.65, which
		// rounds to 3.
		int nearestIcon = (int)System.Math.Round(-this.skinsLayer.transform.localPosition.x / iconsDistanceX);
		if (nearestIcon < 0)
		{
			nearestIcon = 0;
		}
		if (nearestIcon > this.icons.Count - 1)
		{
			nearestIcon = this.icons.Count - 1;
		}
		// Keeps the layer between the first icon (x=0) and the last (-(count-1)*200), and stops
		// any fling at either edge.
		if (this.skinsLayer.transform.localPosition.x >= 0f)
		{
			this.skinsLayer.transform.localPosition = new Vector3(0f, this.skinsLayer.transform.localPosition.y);
			this.speedX = 0f;
		}
		if (this.skinsLayer.transform.localPosition.x <= -iconsDistanceX * (this.icons.Count - 1))
		{
			this.skinsLayer.transform.localPosition = new Vector3(-iconsDistanceX * (this.icons.Count - 1), this.skinsLayer.transform.localPosition.y);
			this.speedX = 0f;
		}
		this.SetCurrentIcon(nearestIcon);
	}

	private void OnPlayTouch()
	{
		GameData.GetInstance().SetCurrentSkin(this.currentIcon);
		this.GoMainMenu();
	}

	private void GoMainMenu()
	{
		// Setting hidding first stops input and the fling logic while everything fades out over
		// 0.35 s. The state pops once the container slide finishes, and ShopState runs its own
		// exit slide and pop too.
		this.hidding = true;
		foreach (GameObject icon in this.icons)
		{
			icon.GetComponent<SpriteRenderer>().DOKill();
			icon.GetComponent<SpriteRenderer>().DOFade(0f, 0.35f);
		}
		foreach (SpriteRenderer outline in this.outlines)
		{
			outline.DOKill();
			outline.DOFade(0f, 0.35f);
		}
		this.DisableAllButtons();
		MainMenuState.GetInstance().ScrollBack();
		this.allContainer.transform.DOLocalMoveX(Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME, false).OnComplete(DNStateManager.GetInstance().PopState);
		ShopState.GetInstance().GoMainMenu();
	}

	private void OnLikeTouch()
	{
	}

	private void OnUnclockFacebookBall()
	{
        this.DisableAllButtons();
		this.AddGameObject(new DNTimer(this.UpdateState, 0.01f, 1));
	}

    private void UpdateState()
    {
        DNStateManager.GetInstance().PushState<PauseToMainMenuTransitionState>().SetTransitionTime(0.35f);
    }

	private void OnUnlockTouch()
	{
		// Needs a locked skin and at least 200 coins. This state does not deduct the coins. It
		// removes the main menu state, slides out and, when the slide completes, hands a randomly
		// chosen skin ID to the unlock state.
		if (GameData.GetInstance().HasLockedSkins() && GameData.GetInstance().GetCoins() >= 200)
		{
			DNStateManager.GetInstance().RemoveState(MainMenuState.GetInstance());
			this.hidding = true;
			ShopState.GetInstance().ScrollAllContainerLeft();
			this.allContainer.transform.DOLocalMoveX(-Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME, false).OnComplete(this.OnUnlockNewSkinTransitionComplete);
			PlayState.GetInstance().ScrollToEmptyLevel(Constants.OFFSET_RIGHT);
			foreach (GameObject icon in this.icons)
			{
				icon.GetComponent<SpriteRenderer>().DOKill();
				icon.GetComponent<SpriteRenderer>().DOFade(0f, 0.3f);
			}
			foreach (SpriteRenderer outline in this.outlines)
			{
				outline.DOKill();
				outline.DOFade(0f, 0.3f);
			}
        }
        else
        {
            // Finishes any running shake first, so repeated taps do not start a shake from a
            // position that is already offset.
            this.coinsPanel.transform.DOComplete(false);
		    this.coinsPanel.transform.DOShakePosition(0.3f, 20f, 10, 0f, false, true);
		}
    }

	private void OnUnlockNewSkinTransitionComplete()
	{
		// Pops two states before pushing the unlock-new-skin state.
		int randomSkinID = GameData.GetInstance().GetRandomSkinID();
		DNStateManager.GetInstance().PopState();
		DNStateManager.GetInstance().PopState();
		((UnlockNewSkinState)DNStateManager.GetInstance().PushState("prefabs/states/unlocknewskinstate")).InitData(randomSkinID);
	}

	/// <summary>
	/// The Android back button leaves the same way as the back button.
	/// </summary>
	public override void OnAndroidBackTouch()
	{
		this.GoMainMenu();
	}
}
