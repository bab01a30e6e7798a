/*
 * Checks each frame and destroys its object once its Rigidbody2D sits more than 1.5 screen heights
 * below the camera. SetCamera must be called before the first Update.
 */
using System;

using UnityEngine;

public class OutOfBoundsDestructor : MonoBehaviour {
	private Rigidbody2D body;

	private Camera cullingCamera;

	public OutOfBoundsDestructor() {
	}

	public void Start() {
		body = GetComponent<Rigidbody2D>();
	}

	public void SetCamera(Camera culling_camera) {
		cullingCamera = culling_camera;
	}

	private void Update() {
		if (body.transform.position.y - cullingCamera.transform.localPosition.y < -Constants.SCREEN_HEIGHT / 2f - Constants.SCREEN_HEIGHT) {
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
