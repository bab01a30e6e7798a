using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks the colour of the Text on its object towards blinkColor and back, leaving alpha to the
/// fades, from when its state opens until the component is destroyed.
/// </summary>
public class DNAnimatorShowTextColorBlinking : DNShowGuiTweenBase
{
	public Color blinkColor = new Color(1f, 0.85f, 0.2f);
	public float period = 0.6f;

	private Text text;
	private Color baseColor;
	private float time = 0f;

	public override void Run()
	{
		if (text != null)
			return;
		text = GetComponent<Text>();
		if (text != null)
			baseColor = text.color;
	}

	void Update()
	{
		if (text == null)
			return;
		time += Time.deltaTime;
		float wave = 0.5f - 0.5f * Mathf.Cos(time * 2f * Mathf.PI / Mathf.Max(period, 0.01f));
		SetRGB(Color.Lerp(baseColor, blinkColor, wave));
	}

	void OnDestroy()
	{
		if (text)
			SetRGB(baseColor);
	}

	private void SetRGB(Color color)
	{
		text.color = new Color(color.r, color.g, color.b, text.color.a);
	}
}
