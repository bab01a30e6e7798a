/*
 * Scares a bird the first time an arrow body enters its trigger. It reports the scare to the
 * challenge system, plays the flap animation and sound, and removes its collider. It then tweens
 * the bird 2000 units sideways and upward.
 */
using UnityEngine;
using DG.Tweening;

public class BirdController : MonoBehaviour
{
    private bool activated = false;
    private DNFrameAnimation frameAnimation;

	// Use this for initialization
	void Start () {
        frameAnimation = GetComponent<DNFrameAnimation>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "arrow_body")
        {
            if (!activated)
            {
                PlayState.GetInstance().ReportChallengeAction(ChallengeAction.scareBird, 0);

                frameAnimation.enabled = true;
                frameAnimation.frameTime = 0.03f;
                frameAnimation.Play();
                GetComponent<OutOfBoundsDestructorNoBody>().Activate();

                activated = true;

                // A negative world x-scale means the sprite is mirrored, so the bird moves toward
                // +x, otherwise toward -x. In both cases it rises a random 600–4000 units over 1.7
                // s.
                if (transform.lossyScale.x < 0)
                {
                    transform.DOLocalMove(transform.localPosition + new Vector3(2000, Random.Range(600f, 4000f)), 1.7f).SetEase(Ease.InCirc);
                }
                else
                {
                    transform.DOLocalMove(transform.localPosition + new Vector3(-2000, Random.Range(600f, 4000f)), 1.7f).SetEase(Ease.InCirc);
                }
                Destroy(GetComponent<Collider2D>());

                DNSoundManager.GetInstance().PlaySound("sparrow_fly", 0.8f);
            }
        }
    }
}
