/*
 * Popup announcing an unlocked hat: SetNumber shows its sprite and challenge text. Closing is
 * ignored for the first 0.75 s; after that it hides the popup, pops the state and asks GameData to
 * check for another unlocked hat.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class HatUnlockedState : DNGameState 
{
	public DNGuiObject buttonPlay;
	public DNGuiObject buttonClose;
	public Text descriptionText;

	int number;
	public GameObject panel;
	public SpriteRenderer hat;
	bool showed;

	public HatUnlockedState():
		base()
	{


    }

	public override void Init()
	{
		buttonPlay.SetHandler(OnPlayTouch);
		buttonClose.SetHandler (OnCloseTouch);
		AddGameObject (new DNTimer (delegate {
			showed = true;
        }, 0.75f, 1));
	}

	public void SetNumber(int number)
	{
		this.number = number;
		hat.sprite = Hats.instance.hats [number].GetComponent<SpriteRenderer> ().sprite;
		descriptionText.text = GameData.GetInstance ().GetHatChallengeDesctiption (number);
	}

	void OnCloseTouch()
	{
		if (showed) {
			RunHideGuiTweens ();
			AddGameObject (new DNTimer (delegate {
				DNStateManager.GetInstance ().PopState ();
				GameData.GetInstance().CheckNewHatUnlocked(false, 0);
			}, 0.3f, 1));
		}
	}

	public override void OnAndroidBackTouch ()
	{
		OnCloseTouch ();
	}

	public void OnPlayTouch()
	{
		// The hat is selected immediately, even if the close is still blocked by the 0.75 s guard.
		GameData.GetInstance ().SetCurrentHat (number);
		OnCloseTouch ();
	}
}
