/*
 * Plays a challenge completed banner. The backdrop and text fade in over 0.3 s as the banner
 * unfolds vertically over 0.4 s. After 2.2 s both fade out, and the object destroys itself once
 * the backdrop fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessageCompletedController : MonoBehaviour 
{

	public Text text;
	public SpriteRenderer back;
	// Use this for initialization
	void Start () {
		back.color = new Color(back.color.r, back.color.g, back.color.b, 0);
		back.DOFade(1, 0.3f);
		text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
		text.DOFade(1, 0.3f);
		transform.localScale = new Vector3(1, 0, 1);
		transform.DOScaleY(1, 0.4f);
		text.text = DNStringManager.GetInstance().GetString("CHALLENGE_COMPLETED");
		// Wider text shrinks uniformly to 800, so a width of 1000 gives scale 0.8.
		if (text.preferredWidth > 800) {
			text.transform.localScale = Vector3.one * 800 / text.preferredWidth;
		}
		text.DOFade(0, 0.3f).SetDelay(2.2f);
		back.DOFade(0, 0.3f).SetDelay(2.2f).OnComplete(delegate() {
			Destroy(gameObject);
		});
	}
}
