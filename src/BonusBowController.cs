/*
 * When an arrow body first hits this bonus, it plays a sound and spawns a new arrow at the bonus's
 * position. The arrow flies along the bonus's z rotation at BONUS_ARROW_VELOCIY, and the base
 * activate then fades the bonus out.
 */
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
            var initialDirection = new Vector2(Mathf.Cos(rotationRad) * Constants.BONUS_ARROW_VELOCIY, Mathf.Sin(rotationRad) * Constants.BONUS_ARROW_VELOCIY);
            PlayState.GetInstance().CreateArrow(transform.localPosition, initialDirection);
            activate();
        }
    }
}
