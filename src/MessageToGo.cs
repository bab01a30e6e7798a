/*
 * Offers its line while coins are below 200. When a gold change lifts coins to 200 or more, a line
 * already on screen is hidden after 0.4 s.
 */
using UnityEngine;

public class MessageToGo : MessageBase {

	public MessageToGo() {
		assetName = "messages/line_togo";
	}

	public override bool NeedShow() {
		return GameData.GetInstance().GetCoins() < 200;
	}

	public override void HangleMessage(MessageResolver.Event e) {
		if (e == MessageResolver.Event.changeGold) {
			if (line && GameData.GetInstance().GetCoins() >= 200) {
				resolver.HideLine(line, null, 0.4f);
				return;
			}
		}
	}
}
