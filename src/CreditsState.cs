/*
 * Credits screen: Init fills in the application version and the current year, and back (the button
 * or Android back) runs the hide tweens and pops the state after 0.55 s.
 */
using UnityEngine;
using UnityEngine.UI;


using DG.Tweening;

public class CreditsState : DNGameState 
{
	public DNGuiObject buttonBack;
	public Text version;
	public Text copyright;

	public CreditsState():
		base()
	{
    }

	public override void Init()
	{
		base.Init ();

		buttonBack.SetHandler (OnBackTouch);

		version.text = Application.version;
		copyright.text = "Talrinix © " + System.DateTime.Now.Year;
	}

	void OnBackTouch()
	{	
		RunHideGuiTweens();

		AddGameObject (new DNTimer (delegate {
			DNStateManager.GetInstance().PopState();

        }, 0.55f, 1));
	}

	private void OnHideEnded()
	{
		DNStateManager.GetInstance ().PopState ();
    }

	public override void OnAndroidBackTouch()
	{
		OnBackTouch ();
	}
}
