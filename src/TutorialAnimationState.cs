/*
 * Plays a looping tutorial demo in which a hand sprite drags to aim a bow, releases it, and an
 * arrow flies across while the hangman sprite is swapped for its saved version. Init hides the
 * demo sprites and schedules RunAnimation after 1.5 seconds. RunAnimation queues every tween with
 * fixed delays and then schedules itself again 8 seconds later through nextAnimTimer. Continuing
 * is possible only after 7 seconds; it hides the GUI, pops the state half a second later and
 * cancels the pending repeat.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialAnimationState : DNGameState
{

	public DNButtonUpDownIcon continueButton;

	public DNFrameAnimation bow;
	public SpriteRenderer hand;
	public SpriteRenderer arrow;
	public SpriteRenderer splash;
	public SpriteRenderer hangman;
	public SpriteRenderer hangmanSaved;
	public SpriteRenderer aimingArrow;
	public SpriteRenderer ropeTop;
	public SpriteRenderer touchCircle;

	/// <summary>
	/// Holds the most recently scheduled repeat of RunAnimation so OnContinueTouch can cancel it;
	/// it stays null until RunAnimation first runs.
	/// </summary>
	private DNTimer nextAnimTimer;

	public override void Init ()
	{
		continueButton.SetHandler(OnContinueTouch);
		continueButton.inputEnabled = false;

		hand.color = new Color(1,1,1,0);
		arrow.gameObject.SetActive(false);
		hangmanSaved.gameObject.SetActive(false);
		ropeTop.gameObject.SetActive(false);
		hand.gameObject.SetActive(false);
		splash.gameObject.SetActive(false);
		aimingArrow.gameObject.SetActive(false);

		touchCircle.gameObject.SetActive(false);

		AddGameObject(new DNTimer( RunAnimation, 1.5f ));

		// Input stays off for the first 7 seconds, which covers the 1.5 s start delay plus the
		// shot about 5 s into the first run.
		AddGameObject(new DNTimer( ()=>{ continueButton.inputEnabled = true; }, 7 ));

	}

	public void RunAnimation()
	{
		// Every waypoint gets the offset of, and its z is 0, so depth stays at -0.1; p0 becomes
		// (-20, -50, -0.1) and p1 becomes (-370, -200, -0.1).
		Vector3 of = new Vector3( -150, -100 );
		Vector3 p0 = new Vector3( 130, 50, -0.1f ) + of;
		Vector3 p1 = new Vector3( -220, -100, -0.1f ) + of;
		Vector3 p2 = new Vector3( -220, 150, -0.1f ) + of;
		Vector3 p3 = new Vector3( -220, -100, -0.1f ) + of;
		Vector3 p4 = new Vector3( -220, 50, -0.1f ) + of;

		// Each angle points from a waypoint back to p0; for p1 that is Atan2(150, 350), about
		// 0.405 radians, passed through Utils.RadToGrad before use as a z rotation.
		float to1Angel = Utils.RadToGrad( Mathf.Atan2( p0.y - p1.y, p0.x - p1.x ) );
		float to3Angel = Utils.RadToGrad( Mathf.Atan2( p0.y - p1.y, p0.x - p1.x ) );
		float to4Angel = Utils.RadToGrad( Mathf.Atan2( p0.y - p2.y, p0.x - p2.x ) );
		float to5Angel = Utils.RadToGrad( Mathf.Atan2( p0.y - p3.y, p0.x - p3.x ) );
		float to6Angel = 0;



		arrow.gameObject.SetActive(false);

		hand.gameObject.SetActive(true);
		hand.transform.localPosition = p0;

		hand.color = new Color(1,1,1,0);
		hand.DOFade(1, 0.2f).SetEase(Ease.Linear).SetDelay(0.3f);
		hand.transform.localScale = Vector3.one * 1.3f;
		hand.transform.DOScale(1, 0.3f).SetDelay(0.5f);

		touchCircle.gameObject.SetActive(true);
		touchCircle.color = new Color(1,1,1,1);
		touchCircle.transform.localScale = Vector3.zero;
		touchCircle.DOFade(0, 0.7f).SetDelay(0.5f);
		touchCircle.transform.DOScale(1, 0.7f).SetDelay(0.5f);

		// The bow is snapped to its start angle on each run, so the rotation tweens always begin
		// from the same pose.
		bow.transform.localRotation = Quaternion.Euler(0,0,to1Angel);

		// Timeline within one run: the hand moves to p1 from 0.8 s, then to p2 at 1.9 s, p3 at 2.7
		// s and p4 at 3.5 s, each move taking 0.8 s with the bow rotating in step.
		hand.transform.DOLocalMove(p1, 0.8f, false).SetDelay(0.8f).OnStart(()=>{
			bow.GotoAndPlay(7, 14);
		});

		aimingArrow.gameObject.SetActive(true);
		aimingArrow.transform.localScale = new Vector3( 0, 0.8f );
		aimingArrow.transform.DOScaleX(0.8f, 0.8f).SetDelay(0.8f);
		bow.transform.DOLocalRotate(new Vector3(0,0,to3Angel), 0.8f).SetDelay(0.8f);

		// 2
		hand.transform.DOLocalMove(p2, 0.8f, false).SetDelay(1.9f);
		bow.transform.DOLocalRotate(new Vector3(0,0,to4Angel), 0.8f).SetDelay(1.9f);

		// 3
		hand.transform.DOLocalMove(p3, 0.8f, false).SetDelay(2.7f);
		bow.transform.DOLocalRotate(new Vector3(0,0,to5Angel), 0.8f).SetDelay(2.7f);

		// 4
		hand.transform.DOLocalMove(p4, 0.8f, false).SetDelay(3.5f);
		bow.transform.DOLocalRotate(new Vector3(0,0,to6Angel), 0.8f).SetDelay(3.5f);


		// At 5 s the release begins: the bow frames change and the flying arrow replaces the
		// aiming arrow, crossing in 0.4 s.
		hand.transform.DOScale(1.3f, 0.3f).SetDelay(5.0f).OnStart(()=>{
			bow.GotoAndPlay(1, 5);
			arrow.gameObject.SetActive(true);
			aimingArrow.gameObject.SetActive(false);
		});

		hand.DOFade(0, 0.35f).SetEase(Ease.Linear).SetDelay(5.2f);

		arrow.transform.localPosition = new Vector3(-300, 217, -0.1f);
		arrow.transform.DOLocalMove( new Vector3(333, 227f, -0.1f) , 0.4f).SetEase(Ease.Linear).SetDelay(5f );


		splash.gameObject.SetActive(true);
		splash.transform.localScale = Vector3.zero;
		splash.transform.DOScale(1, 0.3f).SetDelay(5.3f);
		splash.DOFade(1, 0.1f).SetDelay(5.3f);
		splash.DOFade(0, 0.3f).SetDelay(5.6f);

		// Resets the sprites each run, because the previous run's timer left the saved version
		// showing.
		hangman.gameObject.SetActive(true);
		hangmanSaved.gameObject.SetActive(false);
		ropeTop.gameObject.SetActive(false);

		AddGameObject(new DNTimer(()=>{
			
			hangman.gameObject.SetActive(false);
			hangmanSaved.gameObject.SetActive(true);
			ropeTop.gameObject.SetActive(true);

		}, 5.3f, 1));

		hangmanSaved.transform.localPosition = new Vector3(274, 144, -0.1f);
		hangmanSaved.transform.DOLocalMoveY(70, 0.4f).SetDelay(5.3f);

		// A fresh repeat timer is created per run, 8 s after the run starts, so the last tweens
		// finish before the next loop.
		nextAnimTimer = new DNTimer(RunAnimation, 8);
		AddGameObject(nextAnimTimer);
	}

	private void OnContinueTouch()
	{
		RunHideGuiTweens();

		AddGameObject(new DNTimer( ()=>{
			DNStateManager.GetInstance().PopState();
		}, 0.5f, 1));

		if( nextAnimTimer != null )
			nextAnimTimer.KillObject();
	}

	protected override void OnOutsideModalTouch ()
	{
		// Outside touches are ignored until the 7 s unlock, just like the button.
		if( continueButton.inputEnabled )
			OnContinueTouch();
	}
}
