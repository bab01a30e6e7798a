/*
 * Shared one-shot bonus activation: it drops the collider, grows and fades the sprite over 0.3 s,
 * then destroys the object. Repeat calls do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class BonusControllerBase : MonoBehaviour
{
    protected bool activated = false;

    virtual protected void activate()
    {
        if (!activated)
        {
            activated = true;

            Destroy(GetComponent<Collider2D>());
            transform.DOScale(1.2f, 0.3f);
            GetComponent<SpriteRenderer>().DOFade(0f, 0.3f).OnComplete(() => {
                Destroy(this.gameObject);
            });
        }
    }
}
