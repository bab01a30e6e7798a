using UnityEngine;

/// <summary>
/// Pulses the object's scale to draw the eye, from when its state opens (or it is added) until
/// the component is destroyed.
/// </summary>
public class DNAnimatorShowScaleHint : DNShowGuiTweenBase
{
	public float amplitude = 0.08f;
	public float period = 1f;

	private bool running = false;
	private float time = 0f;
	private float factor = 1f;

	void Start()
	{
		Run();
	}

	public override void Run()
	{
		running = true;
	}

	void Update()
	{
		if (!running)
			return;
		time += Time.deltaTime;
		float wave = 0.5f - 0.5f * Mathf.Cos(time * 2f * Mathf.PI / Mathf.Max(period, 0.01f));
		ApplyFactor(1f + amplitude * wave);
	}

	void OnDestroy()
	{
		if (gameObject)
			ApplyFactor(1f);
	}

	// Relative to the last factor, so scale tweens on the same object still work.
	private void ApplyFactor(float new_factor)
	{
		Vector3 scale = transform.localScale;
		float k = new_factor / factor;
		transform.localScale = new Vector3(scale.x * k, scale.y * k, scale.z);
		factor = new_factor;
	}
}
