using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/*
 * Панель на которой указывается количество монеток
 */

public class CoinsPanel : DNGuiObject {
	
	//Количество монеток
	private int oldCoinsValue;
	private int newCoinsValue;

	// Ссылки на текст и спрайт
	public Text label;
	public SpriteRenderer coin;
	
    /**
    * Идёт ли анимация изменения значения
    * */
	private bool animNow;

	/*
	 * Длительность анимации изменения значения
	 */
	private float animTime = 0.8f;

	/*
	 * Устанавливаем начальное значение монеток
	 */
	override public void Init()
	{
		// This becomes the starting point of the first change animation.
		this.oldCoinsValue = GameData.GetInstance().GetCoins();
		SetValue(oldCoinsValue);
	}

	/*
	 * Плавно исчезаем
	 */
	public void Hide()
	{
		label.DOFade(0, 0.5f);
		coin.DOFade(0, 0.5f);
	}

	/*
	 * Плавно появляемся
	 */
	public void Show()
	{
		label.DOFade(1, 0.5f).SetDelay(0.5f);
		coin.DOFade(1, 0.5f).SetDelay(0.5f);
	}

	/*
	 * Мгновенно исчезаем
	 */
	public void HideWithoutAnimation()
	{
		label.color  = new Color(label.color.r, label.color.g, label.color.b, 0);
		// The coin sprite is forced to white at alpha 0, while the label keeps its own colour.
		coin.color  = new Color(1, 1, 1, 0);
	}

	/*
	 * Обновляем значение
	 */
	public void UpdateValue()
	{
		// This changes only the label. A later animation still starts from oldCoinsValue.
		SetValue(GameData.GetInstance().GetCoins());
	}

	/*
	 * Устанавливаем значение
	 */
	public void SetValue(int value)
	{
		label.text = value.ToString();
	}

	/*
	 * Запускаем анимацию изменения значения
	 */
	public void RunChangeValueAnimation()
	{
		// The animation runs from oldCoinsValue to the current count. Resetting liveTime restarts
		// the interpolation from zero.
		this.newCoinsValue = GameData.GetInstance().GetCoins();
		animNow = true;
		liveTime = 0;
	}

	/*
	 * Плавно изменяем отображаемое значение
	 * @param dt - время кадра
	 */
	override public void UpdateLogic(float dt)
	{
		base.UpdateLogic(dt);

		if (animNow) {
			if (liveTime < animTime) {
				
				// Old 100, new 180, liveTime 0.4 gives 100 + 80 × 0.4 / 0.8 = 140. The cast
				// truncates.
				SetValue((int)(oldCoinsValue + (newCoinsValue - oldCoinsValue) * liveTime / animTime));
			} else {
				// The end value becomes the start of the next animation.
				oldCoinsValue = newCoinsValue;
				SetValue(newCoinsValue);
				animNow = false;
			}
		}

	}
}
