/*
 * Covers the screen with a white sprite that fades in; once it is opaque, the state stack is
 * rebuilt behind it. The play state is set up with its first level scrolled to an empty level,
 * then the main menu is pushed off-screen, then the challenge selection with its show tweens
 * finished, and sometimes a challenge description on top. A ShadeOutState pushed last fades the
 * white away over the same duration. SetData must be called before the fade-in ends, because
 * OnEndShow reads number and completed.
 */
using UnityEngine;
using DG.Tweening;

public class PlayToChallengeTransitionState : DNGameState
{
	int number;
	bool completed;

	/// <summary>
	/// Init's fade-in reads this, and so does the push of ShadeOutState, so a SetTransitionTime
	/// call after Init changes only the fade-out.
	/// </summary>
	float transitionTime = 0.4f;
	public PlayToChallengeTransitionState() : base()
	{
	}

	public void SetData(int number, bool completed)
	{
		this.number = number;
		this.completed = completed;
	}

	public override void Init()
	{
		SpriteRenderer white = Utils.CreateSprite("white");
		white.transform.localScale = new Vector3(1000 / white.bounds.size.x, Constants.SCREEN_HEIGHT / white.bounds.size.y);
		white.color = new Color(1, 1, 1, 0);
		white.DOFade(1, transitionTime).OnComplete(OnEndShow);
		Utils.InitZ(white.transform);
	}

	public void SetTransitionTime(float tm)
	{
		this.transitionTime = tm;
	}

	void OnEndShow()
	{
		PlayState.SetEndlessInitType();
		DNStateManager.GetInstance().ChangeState("prefabs/states/playstate");
		PlayState.GetInstance().LoadFirstLevel();

		PlayState.GetInstance().ScrollToEmptyLevel(Vector3.zero);
		PlayState.GetInstance().CompleteLevelScrollTween();

		DNStateManager.GetInstance().PushState("prefabs/states/mainmenustate");
		MainMenuState.GetInstance().SetOutOfScreen();

		SelectChallengeState selectChallengeState = DNStateManager.GetInstance().PushState("prefabs/states/selectchallengestate") as SelectChallengeState;
		selectChallengeState.CompleteShowTweens();

		// If a new hat was just unlocked, no challenge description is pushed at all.
		bool _newHatUnlocked = GameData.GetInstance().CheckNewHatUnlocked(false);
		if (!_newHatUnlocked)
		{
			if (!completed)
			{
				int _numberToPass = number;
				// For example, number 5 with the unlock flag set shows challenge 6 and clears the
				// flag.
				if (GameData.GetInstance().WasChallengeUnlock)
				{
					GameData.GetInstance().ResetWasChallengeUnlock();
					++_numberToPass;
				}
				ChallengeDescriptionState challengeDescriptionState = DNStateManager.GetInstance().PushState("prefabs/states/challengedescriptionstate") as ChallengeDescriptionState;
				challengeDescriptionState.SetData(_numberToPass);
			}
			else
			{
				int nextUncompNum = GameData.GetInstance().GetNextUncompletedChallengeNumber(number);
				// -1 means there is no uncompleted challenge to show, so only the selection screen
				// stays on top.
				if (nextUncompNum != -1)
				{
					ChallengeDescriptionState challengeDescriptionState = DNStateManager.GetInstance().PushState("prefabs/states/challengedescriptionstate") as ChallengeDescriptionState;
					challengeDescriptionState.SetData(nextUncompNum);
				}
			}
		}


		DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);
	}
}
