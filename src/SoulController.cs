/*
 * Animates a rising soul. Its sprites fade in over 0.5 s, and it climbs 250 units a second while
 * swaying 40 units either side of the x given to SetX. It leans along its motion, flaps its wings
 * and is destroyed after 5 s.
 */
using System;

using DG.Tweening;

using UnityEngine;

public class SoulController : MonoBehaviour {

	public SpriteRenderer leftWing;

	public SpriteRenderer rightWing;

	public SpriteRenderer body;

	private Vector3 previousPos;

	private const float velY = 250f;

	private float x;

	private float liveTime;

	public SoulController() {
	}

	private void Start() {
		foreach (SpriteRenderer sprite in base.GetComponentsInChildren<SpriteRenderer>()) {
			sprite.color = new Color(1f, 1f, 1f, 0f);
			sprite.DOFade(1f, 0.5f);
		}
	}

	private void Update() {
		liveTime += Time.deltaTime;
		previousPos = base.transform.localPosition;
		base.transform.localPosition = new Vector3(x + Mathf.Sin(liveTime * 3f) * 40f, base.transform.localPosition.y + Time.deltaTime * velY, Constants.SOUL_Z);
		// Halving the horizontal motion softens the lean. Subtracting 90 degrees makes straight-up
		// motion, where atan2 gives 90, produce no rotation.
		Vector3 motion = base.transform.localPosition - previousPos;
		motion.x *= 0.5f;
		base.transform.localRotation = Quaternion.Euler(0f, 0f, Utils.RadToGrad(Mathf.Atan2(motion.y, motion.x)) - 90f);
		// The wings swing up to 15 degrees in opposite directions, completing a cycle about every
		// 0.35 s.
		leftWing.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(liveTime * 18f) * 15f);
		rightWing.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(liveTime * 18f) * -15f);
		if (liveTime > 5f) {
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Call this before the first frame; otherwise the sway centres on x 0.
	/// </summary>
	public void SetX(float x) {
		this.x = x;
	}
}
