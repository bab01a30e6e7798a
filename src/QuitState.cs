/*
 * Asks whether to quit. Yes saves game data before quitting the application. No, and the Android
 * back key, run the hide tweens and pop this state after a 0.5 second timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class QuitState : DNGameState
{
    public DNButtonUpDownText buttonYes;
    public DNButtonUpDownText buttonNo;

	public QuitState() : base()
	{
	}

	public override void Init()
	{
		buttonYes.SetHandler(OnYesTouch);
		buttonNo.SetHandler(OnNoTouch);
	}

	void OnYesTouch()
	{
		GameData.GetInstance().Save();
		Application.Quit();
	}

	public override void UpdateLogic(float dt)
	{
		base.UpdateLogic(dt);
	}

	void OnNoTouch()
	{
		this.RunHideGuiTweens();
		this.AddGameObject(new DNTimer(delegate() {
			DNStateManager.GetInstance().PopState();
		}, 0.5f));
	}

	static System.Action cm;
	public override void OnAndroidBackTouch() {
		OnNoTouch();
	}
}
