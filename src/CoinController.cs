/*
 * Runs a collectible coin: two glow sprites pulse in a loop until an arrow head or body enters its
 * trigger, then the coin shrinks, spins and fades, loses its collider, and credits coins to
 * PlayState.
 */
using UnityEngine;

using DG.Tweening;

/*
 * Монетка - бонус
 */
public class CoinController : BonusControllerBase
{

	/*
	 * Ссылки на спрайты
	 */
    public SpriteRenderer glow1;
    public SpriteRenderer glow2;

    public SpriteRenderer coin;

	public bool isRainbow;

	//время анимации свечения
	const float glowTime = 2.6f;

	/*
	 * Запускаем анимацию свечения
	 */
	void Start()
    {
        RunWave(glow1, 0);
        // Starting the second glow 1.3 s in, half of glowTime, makes the two pulses alternate.
        RunWave(glow2, 1.3f);
    }

	/*
	 * Попадание стрелы активирует монетку
	 */
	void OnTriggerEnter2D(Collider2D collision)
    {
		if (activated) {
			return;
		}

		if (collision.tag == Constants.TAG_ARROW_HEAD || collision.tag == Constants.TAG_ARROW_BODY) {
			activate ();
		}
    }

	/*
	 * Рекурсивно запускаем анимацию свечения
	 */
	public void RunWave(SpriteRenderer glow, float delay)
	{
        // Unity's overloaded this != null ends the loop once the object is destroyed; after
        // activation no new pulse starts, though a running one finishes.
        if (this != null && !activated)
        {
            glow.transform.localScale = Vector3.one * 0.7f;
            glow.color = new Color(glow.color.r, glow.color.g, glow.color.b, 1);
            glow.transform.DOScale(2.3f, glowTime).SetDelay(delay).SetEase(Ease.Linear);
            glow.DOFade(0, glowTime).SetDelay(delay).SetEase(Ease.Linear).OnComplete(() => RunWave(glow, 0));
        }
    }

	/*
	 * Монетку подобрали
	 */
    override protected void activate()
    {
        if (!activated)
        {
            activated = true;
			coin.transform.DOScale(0.8f, 0.25f);
			coin.transform.DORotate(new Vector3(0,0,100), 0.25f);
			coin.DOFade(0, 0.25f).SetEase(Ease.Linear);
            Destroy(GetComponent<Collider2D>());

			// A rainbow coin adds 2 coins and shows flying points; a plain one adds 1.
			if (isRainbow) {
				PlayState.GetInstance().AddCoins(2);
				PlayState.GetInstance().ShowFlyingStarPoints(transform.position, 2);
			} else {
				PlayState.GetInstance().AddCoins(1);
			}

            DNSoundManager.GetInstance().PlaySound("coin", 0.5f);


        }
	}
}
