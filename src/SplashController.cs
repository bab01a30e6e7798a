/*
 * Throws a water droplet. SetVelocity picks a random launch speed of -150 to 150 sideways and 300
 * to 600 upward. Gravity of 1200 units per second squared pulls it down, its random scale tweens
 * to another over 0.7 s, and it is destroyed after 5 s.
 */
using System;

using DG.Tweening;

using UnityEngine;

public class SplashController : MonoBehaviour {
	
	private Vector3 gravity = new Vector3(0f, -1200f);

	private Vector3 velocity;

	public SpriteRenderer waterPic;

	private float liveTime;

	public SplashController() {
	}

	public void SetVelocity(float vel) {
		velocity = new Vector2(UnityEngine.Random.Range(-150f, 150f), UnityEngine.Random.Range(300f, 600f));
	}

	private void Start() {
		base.transform.localScale = new Vector3(UnityEngine.Random.Range(0.18f, 0.3f), UnityEngine.Random.Range(0.18f, 0.3f)) * UnityEngine.Random.Range(0.2f, 0.8f);
		base.transform.DOScale(new Vector3(UnityEngine.Random.Range(0.18f, 0.3f), UnityEngine.Random.Range(0.18f, 0.3f)) * UnityEngine.Random.Range(0.2f, 0.8f), 0.7f);
	}

	private void Update() {
		// At 600 upward, the droplet peaks after 0.5 s, 150 units higher; without SetVelocity it
		// simply falls from rest.
		velocity += Time.deltaTime * gravity;
		base.transform.Translate(velocity * Time.deltaTime);
		liveTime += Time.deltaTime;
		if (liveTime > 5f) {
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
