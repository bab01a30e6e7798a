using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Text on its object down to minAlpha and back up, over and over, until the
/// component is destroyed.
/// </summary>
public class DNAnimatorTextAlphaBlinker : MonoBehaviour
{
	public float minAlpha = 0.2f;
	public float period = 0.8f;

	private float time = 0f;

	void Update()
	{
		Text text = GetComponent<Text>();
		if (text == null)
			return;
		time += Time.deltaTime;
		float wave = 0.5f + 0.5f * Mathf.Cos(time * 2f * Mathf.PI / Mathf.Max(period, 0.01f));
		text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.Lerp(minAlpha, 1f, wave));
	}
}
