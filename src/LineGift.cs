/*
 * Line with a gift button. A tap opens the gift state with the current gift value, disables the
 * button and records the gift, and hiding the line sends activateGift.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineGift : LineMessageBase
{
	public DNButtonUpDownIcon giftButton;

	public override void Init () {
		giftButton.SetHandler(OnGiftTouch);
	}

	void OnGiftTouch () {
		LoseState.GetInstance().GoGiftState(GameData.GetInstance().GetGiftValue(), MessageResolver.Event.comeBackFromGiftState);
		giftButton.enabled = false;
		GameData.GetInstance().OnGiveGift();
	}

	public override void OnHideLine () {
		resolver.SendMessage(MessageResolver.Event.activateGift);
	}
}
