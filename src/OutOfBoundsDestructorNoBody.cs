/*
 * After Activate, destroys its object once its local position leaves a box around the camera's:
 * more than 200 units past half the screen height above or below, or more than 700 units to either
 * side. Before Activate nothing is checked, so no camera is needed yet.
 */
using System;

using UnityEngine;

public class OutOfBoundsDestructorNoBody : MonoBehaviour {
	private Camera cullingCamera;

	private bool activated;

	public OutOfBoundsDestructorNoBody() {
	}

	public void SetCamera(Camera culling_camera) {
		cullingCamera = culling_camera;
	}

	public void Activate() {
		activated = true;
	}

	private void Update() {
		if (activated && (base.transform.localPosition.y - cullingCamera.transform.localPosition.y < -Constants.SCREEN_HEIGHT / 2f - 200f || base.transform.localPosition.y - cullingCamera.transform.localPosition.y > Constants.SCREEN_HEIGHT / 2f + 200f || base.transform.localPosition.x - cullingCamera.transform.localPosition.x < -700f || base.transform.localPosition.x - cullingCamera.transform.localPosition.x > 700f)) {
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
