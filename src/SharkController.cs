/*
 * Swims a shark past its original position. Start records that position, schedules a pass after 4
 * s and hides the object, which reappears when the inbound tween starts.
 */
using DG.Tweening;

using UnityEngine;

public class SharkController : MonoBehaviour {
	
	private Vector3 origPos;

	public SharkController() {
	}

	private void Start() {
		origPos = base.transform.localPosition;
		RunAnimation(4f);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// With dir at 1, the shark starts 700 units right and 100 down, reaches origPos 3 s after the
	/// delay, waits 1 s, then ends 700 units left and 100 down at the delay plus 7 s.
	/// </summary>
	public void RunAnimation(float delay) {
		float dir = (base.transform.lossyScale.x > 0f) ? 1f : -1f;
		base.transform.localPosition = origPos + new Vector3(700f * dir, -100f);
		base.transform.DOLocalMove(origPos, 3f, false).SetDelay(delay).OnStart(OnStart);
		base.transform.DOLocalMove(origPos + new Vector3(-700f * dir, -100f), 3f, false).SetDelay(4f + delay);
	}

	private void OnStart() {
		if (base.gameObject) {
			base.gameObject.SetActive(true);
		}
	}
}
