/*
 * Asks for its line on every gold change once coins reach 200, a skin is still locked and
 * showLineCounter is zero or below; the resolver ignores repeat requests.
 */
using UnityEngine;

public class MessageUnlockHero : MessageBase {

	public MessageUnlockHero() {
		assetName = "messages/line_unlock_hero";
	}

	public override bool NeedShow() {
		return showLineCounter <= 0 && 200 <= GameData.GetInstance().GetCoins() && GameData.GetInstance().HasLockedSkins();
	}

	public override void HangleMessage(MessageResolver.Event e) {
		if (e == MessageResolver.Event.changeGold && NeedShow()) {
			resolver.ShowNewLine(this);
		}
	}
}
