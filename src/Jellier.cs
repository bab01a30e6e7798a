/*
 * Wobbles a sprite, stretching x and squashing y in turn, along a sine whose amplitude falls
 * linearly to zero by time 3π. It then restores the original scale and removes itself. Init must
 * run first.
 */
using UnityEngine;

public class Jellier : DNGameObject 
{
	SpriteRenderer obj;
	float jellyScale;
	float speed;
	float origScale;
	// Use this for initialization
	public void Init ( SpriteRenderer sprite,  float speed, float scale) {
		jellyScale = scale;
		this.speed = speed;
		obj = sprite;
		origScale = obj.transform.localScale.x;
	}

	public override void UpdateLogic (float dt)
	{
		base.UpdateLogic (dt);
		float time = liveTime * speed;
		// At time 1.5π the sine is −1 and the amplitude factor is 0.5, so x shrinks and y grows by
		// half of jellyScale.
		float scale = Mathf.Sin(time) * jellyScale * (Mathf.PI * 3 - time) / (Mathf.PI * 3);
		obj.transform.localScale = new Vector3(origScale + scale, origScale - scale);
		if (time >= Mathf.PI * 3) {
			obj.transform.localScale = Vector3.one * origScale;
			if (this)
				Destroy(GetComponent<Jellier>());
		}
	}
}
