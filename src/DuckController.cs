/*
 * On the first arrow body entering its trigger, the duck reports the shot, starts off-screen
 * removal, flies off over 1.5 s and plays its sound.
 */
using UnityEngine;
using DG.Tweening;

public class DuckController : MonoBehaviour {
	private bool activated;

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == "arrow_body" && !activated) {
			PlayState.GetInstance().ReportChallengeAction(ChallengeAction.shootDuck);
			GetComponent<OutOfBoundsDestructorNoBody>().Activate();
			// This blocks repeat hits until the collider is gone.
			activated = true;
			// Flies up and away from the side it faces.
			float dir = transform.lossyScale.x < 0 ? 1f : -1f;
			transform.DOLocalMove(transform.localPosition + new Vector3(1500f * dir, 1200f), 1.5f).SetEase(Ease.InCirc);
			Destroy(GetComponent<Collider2D>());
			DNSoundManager.GetInstance().PlaySound(Sounds.DUCK);
		}
	}
}
