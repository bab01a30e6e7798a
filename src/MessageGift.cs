/// <summary>
/// Message for the gift line. It shows only while a gift is due and re-shows on newGiftAvailable.
/// It hides its line over 0.4 s on return from the gift state and sends showGift when the line
/// appears.
/// </summary>
public class MessageGift : MessageBase
{
	public MessageGift () {
		assetName = "messages/line_gift";
	}

	public override void OnShowLineOverride ()
	{
		resolver.SendMessage(MessageResolver.Event.showGift);
	}

	public override void HangleMessage (MessageResolver.Event e)
	{
		if (e == MessageResolver.Event.newGiftAvailable) {
			resolver.ShowNewLine(this);
		}

		if (e == MessageResolver.Event.comeBackFromGiftState) {
			resolver.HideLine(line, null, 0.4f);
		}
	}

	public override bool NeedShow ()
	{
		return GameData.GetInstance().NeedShowGift();
	}
}
