/*
 * Shows a health bar that scales in and out with tweens and displays progress by sliding the green
 * bar left.
 */
using UnityEngine;
using DG.Tweening;

public class HealthBarController : MonoBehaviour
{
	public SpriteRenderer greenBar;

	public void HideTemporary () {
		transform.localScale = Vector3.zero;
	}

	public void Show () {
		transform.DOScale(0.8f, 0.35f);
	}

	/// <summary>
	/// Empties the bar, then deactivates the object when the shrink tween ends.
	/// </summary>
	public void Hide () {
		SetProgress(0f);
		transform.DOScale(0f, 0.35f).OnComplete(delegate() {
			gameObject.SetActive(false);
		});
	}

	/// <summary>
	/// At progress 1 the bar sits at x 0, and at 0.5 it shifts left by half its world width divided
	/// by 0.8, matching the scale that Show tweens to.
	/// </summary>
	public void SetProgress (float progress) {
		greenBar.transform.localPosition = new Vector3(
			-(1f - progress) * greenBar.bounds.size.x / 0.8f, 
			0, 
			greenBar.transform.localPosition.z);
	}
}
