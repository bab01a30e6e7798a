/*
 * Checks the gift timer every frame; when it reaches zero, it hides this line once, then sends
 * newGiftAvailable.
 */
using UnityEngine;

public class LineGiftTimer : LineMessageBase
{
	bool hidden;
	public override void Init () {
		Update();
	}

	void Update () {
		if (GameData.GetInstance().GetGiftTime().TotalSeconds <= 0f && !hidden) {
			
			resolver.HideLine(this, OnTimerHide, 0f);
			hidden = true;
		}
	}

	void OnTimerHide () {
		resolver.SendMessage(MessageResolver.Event.newGiftAvailable);
	}
}
