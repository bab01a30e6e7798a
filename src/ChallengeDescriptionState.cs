/*
 * Shows one challenge's title and description. SetData stores the zero-based index, and the play
 * button passes that index to a pushed ChallengeToPlayStateTransitionState. The close button and
 * the Android back key both fade the GUI out and then pop this state.
 */
using System;

using UnityEngine.UI;

using UnityEngine;

public class ChallengeDescriptionState : DNGameState {

	public DNButtonUpDownIcon buttonPlay;

	public DNButtonUpDownIcon buttonClose;

	public DNButtonUpDownText buttonTry;

	public Text header;

	public Text descriptionText;

	private int number;

	private static Action bk;

	public ChallengeDescriptionState() {
	}

	public override void Init() {
		buttonPlay.SetHandler(RunChallenge);
		buttonClose.SetHandler(OnCloseTouch);
	}

	public void SetData(int number) {
		this.number = number;
		// The title counts from one, so index 0 shows as 1. A title wider than 500 is scaled down
		// evenly: a preferred width of 625 gives a scale of 0.8, which renders it 500 wide.
		header.text = DNStringManager.GetInstance().GetString("CHALLENGE") + " " + (number + 1);
		if (header.preferredWidth > 500f) {
			header.transform.localScale = 500f / header.preferredWidth * Vector3.one;
		}
		descriptionText.text = new Challenges().all[number].GetDescription();
		buttonTry.gameObject.SetActive(false);
	}

	private void OnCloseTouch() {
		RunHideGuiTweens();
		// The pop waits 0.7 s so the hide tweens can play before the state goes away.
		AddGameObject(new DNTimer(delegate {
			DNStateManager.GetInstance().PopState();
		}, 0.7f, 1));
	}

	public override void OnAndroidBackTouch() {
		OnCloseTouch();
	}

	public void RunChallenge() {
		DNStateManager.GetInstance().PushState<ChallengeToPlayStateTransitionState>().SetData(number);
	}
}
