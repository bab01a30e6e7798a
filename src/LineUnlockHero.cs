/*
 * Line whose button, on tap, disables itself and goes to unlocking a new skin; hiding the line
 * sends changeGold.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineUnlockHero : LineMessageBase
{
	public DNButtonUpDownIcon unlockHeroButton;

	public override void Init () {
		unlockHeroButton.SetHandler(OnUnlockTouch);
	}

	void OnUnlockTouch () {
		unlockHeroButton.enabled = false;
		LoseState.GetInstance().GoUnlockNewSkin();
	}

	public override void OnHideLine () {
		resolver.SendMessage(MessageResolver.Event.changeGold);
	}
}
