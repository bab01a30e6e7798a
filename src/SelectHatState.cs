/*
 * Shows a horizontal carousel of hats, spaced 250 units apart on layer. The icon nearest the
 * centre is the current one: it grows to scale 3 while the others shrink to 1.1, and it decides
 * whether Play or the lock button appears. Dragging moves the layer directly, and releasing turns
 * the drag speed into a coasting speed that UpdateLogic decays and ends with a snap onto an icon.
 * The showing flag blocks input and updates until the intro slide ends, and hidding blocks them
 * while leaving. Play stores the current hat and returns to the main menu; back returns without
 * storing it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SelectHatState : DNSwipableGameState
{
    public GameObject allContainer;

    const float iconsDistanceX = 250;
    const float minIconScale = 1.1f;
    const float maxIconScale = 3f;
    const float maxSpeed = 2000;
    const float minSpeed = 350;
    public DNGuiObject buttonLock;
    public DNGuiObject buttonPlay;
    public DNGuiObject buttonBack;
    public Text progress;
    public Text challengeDescription;
    public Text challengeProgress;

    float touchPoint;
    int currentIcon;
    public Transform layer;
    float speedX;
    float oldLayerX;
    bool scrolling = false;

    bool hidding = false;

    float accelX = 2500f;

    List<GameObject> icons = new List<GameObject>();
    List<bool> iconsUnlocked = new List<bool>();

    bool showing = true;

	public override void Init()
	{
		base.Init();

		// Both counts drop one, matching index 0, which gets only the dummy figure and no hat
		// sprite.
		progress.text = (GameData.GetInstance().GetHatsUnlocked() - 1) + " / " + (Hats.instance.hats.Length - 1);
		
		currentIcon = GameData.GetInstance().GetCurrentHatID();

		for (int i = 0; i < Hats.instance.hats.Length; ++i)
		{
			bool unlocked = GameData.GetInstance().IsHatUnlocked(i);

			GameObject _icon = new GameObject();
			_icon.transform.SetParent(layer);
			if (i != 0)
			{
				_icon.AddComponent<SpriteRenderer>().sprite = Hats.instance.hats[i].GetComponent<SpriteRenderer>().sprite;
				if (!unlocked)
				{
					// Locked hats and their dummy figures are tinted dark grey.
					_icon.GetComponent<SpriteRenderer>().color = new Color(0.35f, 0.35f, 0.35f);
				}
			}
			_icon.transform.localPosition = new Vector3(i * iconsDistanceX, 0);
			_icon.transform.localScale = Vector3.one * minIconScale;
			
			GameObject _dummyIcon = new GameObject();
			_dummyIcon.AddComponent<SpriteRenderer>().sprite = Hats.instance.dummy;
			_dummyIcon.transform.SetParent(_icon.transform);
			_dummyIcon.transform.localPosition = new Vector3(0, -23, 0.01f);
			_dummyIcon.transform.localScale = Vector3.one / 3f;
			if (!unlocked)
			{
				_dummyIcon.GetComponent<SpriteRenderer>().color = new Color(0.35f, 0.35f, 0.35f);
			}

			icons.Add(_icon);
			// Cached here and used for the Play/lock choice, while the challenge text in
			// CalcButtonsVisible asks GameData again.
			iconsUnlocked.Add(unlocked);
		}

		icons[currentIcon].transform.localScale = Vector3.one * maxIconScale;

		ShowHats();

		buttonPlay.SetHandler(OnPlayTouch);
		buttonBack.SetHandler(GoMainMenu);

		CalcButtonsVisible();
        UpdateLogic(0);
	}

	void ShowHats()
	{
		foreach (GameObject go in icons)
		{
			foreach (SpriteRenderer sr in go.GetComponentsInChildren<SpriteRenderer>())
			{
				sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
				sr.DOFade(1, 0.7f).SetDelay(0.4f);
			}
		}

		float endLayerX = -currentIcon * iconsDistanceX;
		// The layer starts six icons (1500 units) to one side and slides in. For example,
		// currentIcon 3 in the first half moves from -2250 to -750. showing stays true until this
		// slide completes.
		float startLayerX = endLayerX + (GameData.GetInstance().IsCurrentHatInFirstHalf() ? -1 : 1) * iconsDistanceX * 6;
		layer.transform.localPosition = new Vector3(startLayerX, layer.transform.localPosition.y);
		layer.transform.DOMoveX(endLayerX, 0.7f).SetDelay(0.4f).OnComplete(() => {
			showing = false;
		});
	}

	void CalcButtonsVisible()
	{
		// Keeps the index inside the lists before iconsUnlocked is read.
		if (currentIcon >= icons.Count || currentIcon <= -1)
			return;

		if (iconsUnlocked[currentIcon])
		{
			buttonLock.gameObject.SetActive(false);
			buttonPlay.gameObject.SetActive(true);
		}
		else
		{
			buttonLock.gameObject.SetActive(true);
			buttonPlay.gameObject.SetActive(false);
		}

		if (GameData.GetInstance().IsHatUnlocked(currentIcon))
		{
			challengeDescription.gameObject.SetActive(false);
			challengeProgress.gameObject.SetActive(false);
		}
		else
		{
			challengeDescription.text = GameData.GetInstance().GetHatChallengeDesctiption(currentIcon);
			challengeDescription.gameObject.SetActive(true);

			challengeProgress.text = GameData.GetInstance().GetHatChallengeProgress(currentIcon);
			challengeProgress.gameObject.SetActive(true);
		}
	}

	public override void OnMouseMove(Vector2 pos) {
        base.OnMouseMove(pos);

        if (hidding || showing)
			return;

        if (scrolling)
		{
			// The layer follows the finger with no rubber band; OnUpdateLayerPos clamps it to the
			// ends of the row.
			layer.transform.localPosition = new Vector3(oldLayerX + pos.x - touchPoint, layer.transform.localPosition.y, layer.transform.localPosition.z);
		}

		OnUpdateLayerPos();
    }

    public override bool OnMouseUp(Vector2 pos) {
        base.OnMouseUp(pos);

        if (hidding || showing)
			return false;

		if (scrolling)
		{
			// Fling speed is the drag speed times 2.5, clamped to ±2000. Below 350 it is dropped,
			// and the layer snaps back to the current icon instead of coasting.
			speedX = CalcSpeed().x * 2.5f;
		}

        scrolling = false;
		if (speedX > maxSpeed)
			speedX = maxSpeed;
		if (speedX < -maxSpeed)
			speedX = -maxSpeed;

		if (Math.Abs(speedX) < minSpeed && !hidding)
		{
			speedX = 0;
			SetCurrentIconWithAnim(currentIcon);
		}

		return false;
    }

    public override bool OnMouseDown(Vector2 pos) {
		bool ret = base.OnMouseDown(pos);
		
		if (hidding || showing)
			return ret;

		if (!buttonLock.OnMouseDown(pos) && !buttonPlay.OnMouseDown(pos) && !buttonBack.OnMouseDown(pos))
		{
			layer.transform.DOKill();	

			scrolling = true;
			oldLayerX = layer.transform.localPosition.x;
			touchPoint = pos.x;
		}

		return ret;
	}

	public void SetCurrentIconWithAnim(int icon)
	{
		currentIcon = icon;
		layer.transform.DOKill();	
		layer.transform.DOMoveX(-currentIcon * iconsDistanceX, 0.8f).SetEase(Ease.OutQuint);
		CalcButtonsVisible();
	}

	public void SetCurrentIcon(int icon)
	{
        if (currentIcon != icon)
        {
			currentIcon = icon;
			CalcButtonsVisible();
        }
	}

    public override void UpdateLogic(float dt) {
		base.UpdateLogic(dt);

		if (hidding || showing)
			return;

		if (!scrolling)
		{
			if (speedX != 0)
			{
				if (speedX > 0)
				{
					// Slows at 2500 units/s² but never below 0.9 of minSpeed (315), so friction
					// alone never stops a fling: 2000 falls to 315 in about 0.67 s and then keeps
					// coasting.
					speedX -= dt * accelX;
					if (speedX < minSpeed * 0.9f)
						speedX = minSpeed * 0.9f;
				}
				else
				{
					speedX += dt * accelX;
					if (speedX > -minSpeed * 0.9f)
						speedX = -minSpeed * 0.9f;
				}

				// The ceiling index changes exactly when the layer passes an icon's position. Once
				// speed is under 350, passing one snaps to currentIcon, rounded from last frame's
				// position: moving from -510 to -495 crosses -500, and currentIcon 2 puts the
				// layer at -500.
				int oldIndex = (int)Math.Ceiling(-layer.transform.localPosition.x / iconsDistanceX);

				layer.transform.localPosition = new Vector3(
					speedX * dt + layer.transform.localPosition.x,
					layer.transform.localPosition.y, 
					layer.transform.localPosition.z
				);

				int newIndex = (int)Math.Ceiling(-layer.transform.localPosition.x / iconsDistanceX);
				if (newIndex != oldIndex  && Math.Abs(speedX) < minSpeed)
				{
					layer.transform.localPosition = new Vector3(-currentIcon * iconsDistanceX,
						layer.transform.localPosition.y, 
						layer.transform.localPosition.z
					);
					speedX = 0;
				}
			}
		}
		
		OnUpdateLayerPos();

		for (int i = 0; i < icons.Count; ++i)
		{
			if (currentIcon == i)
			{
                // Scale changes by 12 per second, so growing from 1.1 to 3 takes about 0.16 s.
                if (icons[i].transform.localScale.x < maxIconScale)
                    icons[i].transform.localScale += Vector3.one * 12 * dt;
                else
                    icons[i].transform.localScale = Vector3.one * maxIconScale;
            }
			else
			{
                if (icons[i].transform.localScale.x > minIconScale)
                    icons[i].transform.localScale -= Vector3.one * 12 * dt;
				else
					icons[i].transform.localScale = Vector3.one * minIconScale;
            }
        }
	}

	void OnUpdateLayerPos() {
		// Picks the nearest icon by rounding, clamped to valid indices.
		int icon = (int)Math.Round(-layer.transform.localPosition.x / iconsDistanceX);
		if (icon < 0)
			icon = 0;
		if (icon > icons.Count - 1)
			icon = icons.Count - 1;

		// Reaching either end of the row pins the layer there and cancels any coasting.
		if (layer.transform.localPosition.x >= 0)
		{
			layer.transform.localPosition = new Vector3(0, layer.transform.localPosition.y);
			speedX = 0;
		}
		if (layer.transform.localPosition.x <= -iconsDistanceX * (icons.Count - 1))
		{
			layer.transform.localPosition = new Vector3(-iconsDistanceX * (icons.Count - 1), layer.transform.localPosition.y);
			speedX = 0;
		}

		SetCurrentIcon(icon);
	}

	void OnPlayTouch()
	{
		GameData.GetInstance().SetCurrentHat(currentIcon);

		GoMainMenu();
	}

	void GoMainMenu()
	{
		hidding = true;
		foreach (GameObject go in icons)
		{
			foreach (SpriteRenderer sr in go.GetComponentsInChildren<SpriteRenderer>())
			{
				// Kills the intro fade so it cannot override this fade-out.
				sr.DOKill();
				sr.DOFade(0, 0.35f);
			}
		}
		DisableAllButtons();
		MainMenuState.GetInstance().ScrollBack();
		// PopState runs once the container slide completes.
		allContainer.transform.DOLocalMoveX(Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).OnComplete(DNStateManager.GetInstance().PopState);
	}

	public override void OnAndroidBackTouch() {
		GoMainMenu();
	}
}
