using UnityEngine;
using DG.Tweening;

/// <summary>
/// Hand over the play field showing the drag that aims and shoots: press away from the bow, pull
/// back, release. Repeats until the player presses right.
/// </summary>
public class TutorialHint : EmptyUpdatable
{
	private const float GESTURE_PERIOD = 2.2f;

	private SpriteRenderer hand;
	private SpriteRenderer circle;
	private bool firstTime;
	private bool running;
	private bool afterWrongInput;
	private float nextGestureTime;

	// Screen points of the gesture. The press is well away from the bow, which stands low on the
	// field, and the pull goes down-left, so the shot flies up-right.
	private Vector3 pressPos = new Vector3 (100f, -100f, -0.95f);
	private Vector3 pullPos = new Vector3 (-150f, -350f, -0.95f);

	public TutorialHint () : base ()
	{
		hand = CreateSprite (AssetNames.HAND, -0.96f);
		circle = CreateSprite (AssetNames.CIRCLE, -0.95f);
	}

	private SpriteRenderer CreateSprite (string name, float z)
	{
		var sprite = Utils.CreateSprite (name);
		sprite.transform.SetParent (PlayState.GetInstance ().transform, false);
		Utils.InitZ (sprite.transform, z);
		sprite.enabled = false;
		return sprite;
	}

	public void SetFirstTimeMode ()
	{
		firstTime = true;
	}

	public bool IsFirstTime ()
	{
		return firstTime;
	}

	/// <summary>
	/// After a wrong input the press mark is red.
	/// </summary>
	public void RunHandAnimation (bool after_wrong_input, float delay)
	{
		afterWrongInput = after_wrong_input;
		running = true;
		nextGestureTime = liveTime + delay;
	}

	public void OnWrongInput ()
	{
		RunHandAnimation (true, 0f);
	}

	public void OnRightInput ()
	{
		Stop ();
	}

	public void OnCancelAiming ()
	{
		RunHandAnimation (false, 0.5f);
	}

	public void OnEndLevel ()
	{
		KillObject ();
	}

	public override void UpdateLogic (float dt)
	{
		base.UpdateLogic (dt);

		if (running && liveTime >= nextGestureTime) {
			PlayGesture ();
			nextGestureTime = liveTime + GESTURE_PERIOD;
		}
	}

	private void PlayGesture ()
	{
		KillTweens ();

		hand.enabled = true;
		hand.transform.localPosition = pressPos;
		hand.color = new Color (1f, 1f, 1f, 0f);
		hand.DOFade (1f, 0.2f).SetEase (Ease.Linear);

		// The mark grows and fades where the finger presses.
		circle.enabled = true;
		circle.transform.localPosition = new Vector3 (pressPos.x, pressPos.y, circle.transform.localPosition.z);
		circle.transform.localScale = Vector3.zero;
		circle.color = afterWrongInput ? Utils.ToUnityColor (0xff673f) : Color.white;
		circle.transform.DOScale (1f, 0.6f).SetDelay (0.2f);
		circle.DOFade (0f, 0.6f).SetDelay (0.2f);

		hand.transform.DOLocalMove (pullPos, 0.8f).SetDelay (0.5f);
		hand.DOFade (0f, 0.3f).SetEase (Ease.Linear).SetDelay (1.5f);
	}

	private void Stop ()
	{
		running = false;
		KillTweens ();
		hand.enabled = false;
		circle.enabled = false;
	}

	private void KillTweens ()
	{
		hand.DOKill ();
		hand.transform.DOKill ();
		circle.DOKill ();
		circle.transform.DOKill ();
	}

	public override void KillObject ()
	{
		if (IsDead ()) {
			return;
		}
		base.KillObject ();
		running = false;
		KillTweens ();
		Object.Destroy (hand.gameObject);
		Object.Destroy (circle.gameObject);
	}
}
