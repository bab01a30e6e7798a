using UnityEngine;

/// <summary>
/// Shows frames one after another on the SpriteRenderer of its object, while enabled.
/// </summary>
public class DNFrameAnimation : MonoBehaviour
{
	public Sprite[] frames;
	public float frameTime = 0.05f;
	public bool loop = true;
	public bool playOnStart = false;

	private int lastFrame = 0;
	private bool looping = false;
	private bool playing = false;
	private float timer = 0f;

	public int currentFrame { get; private set; }

	void Start()
	{
		if (playOnStart)
			Play();
	}

	/// <summary>
	/// Plays from the current frame to the last one, looping when loop is set.
	/// </summary>
	public void Play()
	{
		StartPlaying(currentFrame, LastIndex(), loop);
	}

	public void GotoAndPlay(int frame)
	{
		StartPlaying(frame, LastIndex(), loop);
	}

	/// <summary>
	/// Plays frames from..to once and stops on to.
	/// </summary>
	public void GotoAndPlay(int from, int to)
	{
		StartPlaying(from, to, false);
	}

	public void GotoAndStop(int frame)
	{
		playing = false;
		ShowFrame(frame);
	}

	void Update()
	{
		if (!playing)
			return;
		timer += Time.deltaTime;
		float step = Mathf.Max(frameTime, 0.001f);
		while (playing && timer >= step)
		{
			timer -= step;
			if (currentFrame < lastFrame)
			{
				ShowFrame(currentFrame + 1);
			}
			else if (looping)
			{
				ShowFrame(0);
			}
			else
			{
				playing = false;
			}
		}
	}

	private void StartPlaying(int from, int to, bool loop_it)
	{
		lastFrame = Mathf.Clamp(to, 0, LastIndex());
		looping = loop_it;
		timer = 0f;
		playing = true;
		ShowFrame(from);
	}

	private int LastIndex()
	{
		return frames != null && frames.Length > 0 ? frames.Length - 1 : 0;
	}

	private void ShowFrame(int frame)
	{
		currentFrame = Mathf.Clamp(frame, 0, LastIndex());
		if (frames == null || frames.Length == 0)
			return;
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite)
			sprite.sprite = frames[currentFrame];
	}
}
