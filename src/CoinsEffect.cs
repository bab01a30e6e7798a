/*
 * Pops a coin label in: label and icon fade in over 0.2 s while the object scales from 0 to 1.7
 * with overshoot, then both fade out after 1 s and the object is destroyed when the icon fade
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/*
 * Анимация при нахождении игроком монетки
 */
public class CoinsEffect : MonoBehaviour {

	public Text label;
	public SpriteRenderer coinIcon;

	public void SetText(int coins)
	{
		label.text = "+" + coins;
	}

	void Start()
	{
		//Анимки
		label.color  = new Color(label.color.r, label.color.g, label.color.b, 0);
		label.DOFade(1, 0.2f);

		coinIcon.color  = new Color(1, 1, 1, 0);
		coinIcon.DOFade(1, 0.2f);

		transform.localScale = Vector3.zero;
		transform.DOScale(1.7f, 0.3f).SetEase(Ease.OutBack);

		label.DOFade(0, 0.5f).SetDelay(1).SetEase(Ease.Linear);
		coinIcon.DOFade(0, 0.5f).SetDelay(1).SetEase(Ease.Linear).OnComplete(() => Destroy(gameObject));
	}

}
