/*
 * Shows every challenge as a numbered button, in 4x4 pages laid 1000 units apart on buttonsLayer,
 * which the player drags sideways and which snaps to a page on release. Each button is marked
 * completed, locked or plain from GameData. currentScreen is static, so the page is kept between
 * visits; on the first visit it becomes the first page that holds an uncompleted challenge.
 * Touching a button pushes that challenge's description, and the back button slides the container
 * out and pops the state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SelectChallengeState : DNSwipableGameState
{
    public GameObject allContainer;
    public Text progress;

	public DNGuiObject buttonBack;
	public DNStatusPoints statusPoints;

	const float speedToSwipeOnNextScreen = 1200;
	
	float touchPoint;

    public Transform buttonsLayer;

    float oldLayerX;

	int mouseDownScreen;
	bool scrolling;

	bool hidding = false;

	static int currentScreen = -1;
	int screensCount;

	int columnsCount = 4;
	int rowsCount = 4;

	static SelectChallengeState g_instance;
	public static SelectChallengeState GetInstance()
	{
		return g_instance;
	}

	List<DNButtonChallenge> buttons = new List<DNButtonChallenge>();

	public override void Init()
	{
		base.Init();
		g_instance = this;

		int _counter = 0;
		int allCount = (new Challenges()).all.Length;
		// Integer division by 16 buttons per page, so 32 challenges give 2 screens.
		screensCount = allCount / (columnsCount * rowsCount);

		// Spacing is 170 units; startX is the x of the first column and startY the y of the top row,
		// e.g. 4 columns gives x -255 to 255.
		float startX = -(columnsCount - 1) / 2f * 170;
		// With 4 rows this is 385, so the rows sit at y 385, 215, 45 and -125.
		float startY = (rowsCount - 1) / 2f * 170 + 130;
		for (int screen = 0; screen < screensCount; ++screen)
		{
			for (int c = 0; c < columnsCount; ++c)
			{
				for (int r = 0; r < rowsCount; ++r)
				{
					DNButtonChallenge button = Pool.Spawn("challenge_button").gameObject.GetComponent<DNButtonChallenge>();
					button.transform.SetParent(buttonsLayer);
					button.text.text = (_counter + 1).ToString();
					buttons.Add(button);

					if (GameData.GetInstance().IsChallengeCompleted(_counter))
					{
						button.SetCompleted();
					}
					else if (GameData.GetInstance().IsChallengeLocked(_counter))
					{
						button.SetLocked();
					}

					// r steps right and c steps down, so numbers run across each row: counter 5
					// (button "6") lands at x -85, y 215 on screen 0.
					button.transform.localPosition = new Vector3(startX + r * 170 + screen * 1000, startY - c * 170);
					
					AddGuiObject(button);
					AddGameObject(button);
					// A loop-local copy, so each lambda keeps its own index instead of sharing the
					// final value of _counter.
					int challengeNumber = _counter;
					button.SetHandler(() => OnChallengeTouch(challengeNumber));
					
					++_counter;
				}
			}
		}

		progress.text = GameData.GetInstance().GetChallengesCompleted() + " / " + allCount;

		buttonBack.SetHandler(OnBackTouch);

		int counter = 0;
		// Because currentScreen is static, this search runs only while no page has been chosen
		// yet.
		if (currentScreen == -1)
		{
			for (int i = 0; i < screensCount; ++i)
			{
				SetCurrentScreen(i);
				bool allCompleted = true;
				for (int c = 0; c < columnsCount; ++c)
				{
					for (int r = 0; r < rowsCount; ++r)
					{
						if (!GameData.GetInstance().IsChallengeCompleted(counter))
						{
							// Setting c past its bound together with break leaves both inner
							// loops, so the search stops on the first screen holding an
							// uncompleted challenge. If every challenge is completed,
							// currentScreen ends on the last screen. counter is not reset per
							// screen, so indices keep running across pages.
							c = 1000;
							allCompleted = false;
							break;
						}
						++counter;
					}
				}
				if (!allCompleted)
					break;
			}
		}

		// Places the layer so currentScreen is in view, e.g. screen 2 at x -2000.
		buttonsLayer.transform.localPosition = new Vector3(-currentScreen * 1000, 0);
		statusPoints.Init(screensCount);
		SetCurrentScreen(currentScreen);

		// Buttons on pages left of the current one stay inactive until the 0.8 second timer, or
		// CompleteShowTweens, reactivates all of them.
		HideLeftButtons();

		AddGameObject(new DNTimer(ShowLeftButtons, 0.8f));
	}

	public override void OnMouseMove(Vector2 pos) {
        base.OnMouseMove(pos);

		if (hidding)
			return;

		if (scrolling)
		{
            float newX = oldLayerX + pos.x - touchPoint;

			float maxX = 0;
			float minX = -1000 * (screensCount - 1);
			// Past either end the overshoot is halved: newX 100 becomes 50, and with 3 screens
			// (minX -2000) -2100 becomes -2050.
			if (newX > maxX)
				newX *= 0.5f;
			if (newX < minX)
				newX = minX + (newX - minX) * 0.5f;

			buttonsLayer.transform.localPosition = new Vector3(newX, buttonsLayer.transform.localPosition.y, buttonsLayer.transform.localPosition.z);
		}

		// Rounds the layer position to the nearest page so the status point follows the drag;
		// SetCurrentScreen clamps the result.
		SetCurrentScreen((int)Math.Round(-buttonsLayer.transform.localPosition.x / 1000));
    }

	public override bool OnMouseUp(Vector2 pos) {
        base.OnMouseUp(pos);

		if (hidding)
			return false;

		// Only a drag longer than 20 units that began on the current page counts as a swipe. A
		// leftward speed beyond 1200 goes to the next page and a rightward one to the previous
		// page; SetCurrentScreenWithAnim clamps the index.
		if ((mouseDownScreen == currentScreen) && Mathf.Abs(touchPoint - pos.x) > 20)
		{
			float speedX = CalcSpeed().x;
			if (speedX < -speedToSwipeOnNextScreen)
				currentScreen++;
			if (speedX > speedToSwipeOnNextScreen)
				currentScreen--;
		}

        scrolling = false;

        SetCurrentScreenWithAnim(currentScreen);

		return false;
	}

	

	void OnChallengeTouch(int challenge_number)
	{
		ChallengeDescriptionState challengeDescriptionState = DNStateManager.GetInstance().PushState("prefabs/states/challengedescriptionstate") as ChallengeDescriptionState;
		challengeDescriptionState.SetData(challenge_number);
	}

	void UnlockChallenge(int challenge_number)
	{
		GameData.GetInstance().UnlockChallenge(challenge_number);
		GameData.GetInstance().ResetWasChallengeUnlock();
		RefreshButtons();
	}

	void RefreshButtons()
	{
		for (int i = 0; i < buttons.Count; ++i)
		{
			// Each button is reset first, then marked again from GameData using the same index
			// order as Init.
			buttons[i].OnDespawned();
			if (GameData.GetInstance().IsChallengeCompleted(i))
			{
				buttons[i].SetCompleted();
			}
			else if (GameData.GetInstance().IsChallengeLocked(i))
			{
				buttons[i].SetLocked();
			}
		}
	}

	public override bool OnMouseDown(Vector2 pos) {
		base.OnMouseDown(pos);
		
		if (hidding)
			return false;

		// A press taken by the back button starts no drag. DOKill stops a running snap, so the
		// drag begins from where the layer is now.
		if (!buttonBack.OnMouseDown(pos))
		{
			mouseDownScreen = currentScreen;

			buttonsLayer.transform.DOKill();	

			scrolling = true;
			oldLayerX = buttonsLayer.transform.localPosition.x;
			touchPoint = pos.x;
		}

		return false;
	}

	void SetCurrentScreen(int screen)
	{
		currentScreen = screen;
		if (currentScreen < 0)
			currentScreen = 0;
		// Clamps to 0..screensCount-1 and moves the status point, but leaves the layer where it
		// is.
		if (currentScreen >= screensCount - 1)
			currentScreen = screensCount - 1;
		statusPoints.SetCurrentPoint(currentScreen);
	}

	public void SetCurrentScreenWithAnim(int screen)
	{
		currentScreen = screen;
		if (currentScreen < 0)
			currentScreen = 0;
		if (currentScreen >= screensCount - 1)
			currentScreen = screensCount - 1;
		statusPoints.SetCurrentPoint(currentScreen);
		buttonsLayer.transform.DOKill();	
		// Killing first stops an earlier snap from competing with this 0.8 second one.
		buttonsLayer.transform.DOMoveX(-currentScreen * 1000, 0.8f).SetEase(Ease.OutQuint);
	}

	public void CompleteShowTweens()
	{
		allContainer.transform.DOComplete();
		ShowLeftButtons();
	}

	void OnBackTouch()
	{
		GoMainMenu();
	}

	void GoMainMenu()
	{
		// hidding makes the touch handlers return early while the container slides out; PopState
		// runs when the slide completes.
		hidding = true;
		DisableAllButtons();
		MainMenuState.GetInstance().ScrollBack();
		allContainer.transform.DOLocalMoveX(Constants.HOR_SCROLL_TRANSITION_VALUE, Constants.INTERFACE_TRANSITION_TIME).OnComplete(DNStateManager.GetInstance().PopState);
		buttonsLayer.transform.DOKill();
		HideLeftButtons();
	}

	void HideLeftButtons()
	{
		int _counter = 0;
		// Hides the first currentScreen*16 buttons, e.g. 32 when on screen 2. This relies on Init
		// having added the buttons in page order.
		for (int screen = 0; screen < currentScreen; ++screen)
		{
			for (int c = 0; c < rowsCount; ++c)
			{
				for (int r = 0; r < columnsCount; ++r)
				{
					buttons[_counter].gameObject.SetActive(false);
					++_counter;
				}
			}
		}
	}

	void ShowLeftButtons()
	{
		foreach (DNButtonChallenge _button in buttons)
			_button.gameObject.SetActive(true);
	}

	public override void Cleanup()
	{
		Transform poolTransform = Pool.GetPoolTransform();
		for (int i = 0; i < buttons.Count; ++i)
		{
			// Buttons are moved under the pool's transform before DespawnAll, so they leave
			// buttonsLayer.
			buttons[i].transform.SetParent(poolTransform);
		}
		Pool.DespawnAll();
	}

	public override void OnAndroidBackTouch() {
		OnBackTouch();
	}
}
