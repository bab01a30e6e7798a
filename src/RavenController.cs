/*
 * Scares the raven away the first time an arrow_body collider touches it. It reports the scareBird
 * challenge action, plays its frame animation at 0.04 s a frame, arms its off-screen destructor
 * and flies off with a sound. The activated flag and the removed collider stop this from happening
 * twice.
 */
using System;

using DG.Tweening;

using UnityEngine;

public class RavenController : MonoBehaviour {
	
	private bool activated;

	private DNFrameAnimation frameAnimation;

	public RavenController() {
	}

	private void Start() {
		frameAnimation = base.GetComponent<DNFrameAnimation>();
	}

	
	private void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == "arrow_body" && !activated) {
			PlayState.GetInstance().ReportChallengeAction(ChallengeAction.scareBird, 0);
			frameAnimation.enabled = true;
			frameAnimation.frameTime = 0.04f;
			frameAnimation.Play();
			base.GetComponent<OutOfBoundsDestructorNoBody>().Activate();
			activated = true;
			// A negative world x scale means the sprite is mirrored, so it flies 3000 units right;
			// otherwise it flies left. Either way it rises 300 units over 10 s.
			if (base.transform.lossyScale.x < 0f) {
				base.transform.DOLocalMove(base.transform.localPosition + new Vector3(3000f, 300f), 10f, false).SetEase(Ease.OutQuad);
			} else {
				base.transform.DOLocalMove(base.transform.localPosition + new Vector3(-3000f, 300f), 10f, false).SetEase(Ease.OutQuad);
			}
			UnityEngine.Object.Destroy(base.GetComponent<Collider2D>());
			DNSoundManager.GetInstance().PlaySound("raven_fly", 0.7f);
		}
	}
}
