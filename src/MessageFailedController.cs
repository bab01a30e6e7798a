/*
 * Plays a challenge failed banner. The backdrop, text and round sprite fade in over 0.3 s while
 * the round sprite grows and the line unfolds vertically over 0.4 s. After 2.2 s the three fade
 * out linearly, and the object destroys itself once the backdrop fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessageFailedController : MonoBehaviour 
{

	public Text text;
	public SpriteRenderer back;
	public SpriteRenderer round;
	public GameObject line;

	// Use this for initialization
	void Start () {
		back.color = new Color(back.color.r, back.color.g, back.color.b, 0);
		back.DOFade(1, 0.3f);
		text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
		text.DOFade(1, 0.3f);
		round.color = new Color(1, 1, 1, 0);
		round.DOFade(1, 0.3f);
		round.transform.localScale = Vector3.zero;
		round.transform.DOScale(1, 0.4f);
		line.transform.localScale = new Vector3(1, 0, 1);
		line.transform.DOScaleY(1, 0.4f);
		text.text = DNStringManager.GetInstance().GetString("CHALLENGE_FAILED");
		// Text wider than 800 shrinks uniformly to fit, so a width of 1000 gives scale 0.8.
		if (text.preferredWidth > 800) {
			text.transform.localScale = Vector3.one * 800 / text.preferredWidth;
		}
		round.DOFade(0, 0.3f).SetDelay(2.2f).SetEase(Ease.Linear);
		text.DOFade(0, 0.3f).SetDelay(2.2f).SetEase(Ease.Linear);
		back.DOFade(0, 0.3f).SetDelay(2.2f).SetEase(Ease.Linear).OnComplete(delegate() {
			Destroy(gameObject);
		});
	}
}
