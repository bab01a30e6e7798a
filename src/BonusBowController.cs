using UnityEngine;
using DG.Tweening;

public class BonusBowController : BonusControllerBase
{
	void OnTriggerEnter2D(Collider2D collision)
    {
        if (activated)
        {
            return;
        }

        if (collision.tag == "arrow_body")
        {
            DNSoundManager.GetInstance().PlaySound("bubble");

            var rotationRad = Utils.GradToRad(transform.localRotation.eulerAngles.z);
            var initialDirection = new Vector2(Mathf.Cos(rotationRad) * 1000.0f, Mathf.Sin(rotationRad) * 1000.0f);
            PlayState.GetInstance().CreateArrow(transform.localPosition, initialDirection);
            activate();
        }
    }
}
