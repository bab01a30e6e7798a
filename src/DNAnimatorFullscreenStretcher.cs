/*
 * Centres a sprite at the origin, keeping its z, and scales it so its sprite rect spans
 * FIELD_WIDTH by SCREEN_HEIGHT; for example, a 500-wide rect gets an x scale of 2.
 */
using UnityEngine;

public class DNAnimatorFullscreenStretcher : DNShowGuiTweenBase
{
    public override void Run()
    {
        SpriteRenderer spriter = GetComponent<SpriteRenderer>();
        if (!!spriter)
        {
            transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
            transform.localScale = new Vector3(Constants.FIELD_WIDTH / spriter.sprite.rect.width, Constants.SCREEN_HEIGHT / spriter.sprite.rect.height);
        }
        else
        {
            Debug.LogError("script attached to nonsprite object");
        }
    }
}
