/*
 * Shows one hat challenge: SetNumber fits the shape sprite and fills the description and progress
 * texts from GameData, and closing runs the hide tweens and pops the state 0.2 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class CharacterDescriptionState : DNGameState
{
	public DNButtonUpDownIcon buttonPlay;
	public DNGuiObject buttonClose;
	public Text descriptionText;
	public Text progress;
	public GameObject panel;
	public SpriteRenderer shape;

	public CharacterDescriptionState():
		base()
	{


    }

	public override void Init()
	{
		buttonPlay.SetHandler(OnPlayTouch);
		buttonClose.SetHandler (OnCloseTouch);
	}

	public void SetNumber(int number)
	{
		// Uniform fit into a 180-unit box: bounds 360x90 give scales 0.5 and 2, and the minimum
		// 0.5 keeps both sides inside.
		float scale_x = 180 / shape.bounds.size.x;
		float scale_y = 180 / shape.bounds.size.y;
		shape.transform.localScale = Vector3.one * Mathf.Min (scale_x, scale_y);
		descriptionText.text = GameData.GetInstance ().GetHatChallengeDesctiption (number);
		progress.text = GameData.GetInstance ().GetHatChallengeProgress (number);
	}

	void OnCloseTouch()
	{
		RunHideGuiTweens ();

		AddGameObject (new DNTimer (delegate {
			DNStateManager.GetInstance().PopState();

        }, 0.2f, 1));
	}

	public override void OnAndroidBackTouch ()
	{
		OnCloseTouch ();
	}

	public void OnPlayTouch()
	{
	}
}
