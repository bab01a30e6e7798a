/*
 * Keeps its line hidden while a gift is on show: showGift sets the mark, and activateGift clears
 * it and asks the resolver to show the line again.
 */
using UnityEngine;

public class MessageGiftTimer : MessageBase {

	private bool giftShowed;

	public MessageGiftTimer() {
		assetName = "messages/line_gift_timer";
	}

	public override void HangleMessage(MessageResolver.Event e) {
		if (e == MessageResolver.Event.showGift) {
			giftShowed = true;
		}
		if (e == MessageResolver.Event.activateGift) {
			giftShowed = false;
			resolver.ShowNewLine(this);
		}
	}

	public override bool NeedShow() {
		return !giftShowed;
	}
}
