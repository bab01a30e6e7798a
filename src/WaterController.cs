using UnityEngine;

/// <summary>
/// Water strip that follows the objects camera sideways; anything with a body falling into its
/// trigger makes a splash.
/// </summary>
public class WaterController : MonoBehaviour
{
	Camera cullingCamera;

	public void SetCamera (Camera camera)
	{
		cullingCamera = camera;
	}

	public void FirstUpdate ()
	{
		Update ();
	}

	void Update ()
	{
		if (cullingCamera) {
			transform.localPosition = new Vector3 (cullingCamera.transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		}
	}

	void OnTriggerEnter2D (Collider2D collider)
	{
		// CreateWaterSplash ignores objects without a Rigidbody2D.
		PlayState.GetInstance ().CreateWaterSplash (collider.gameObject);
	}
}
