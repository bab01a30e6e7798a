/// <summary>
/// Base for a message that counts finished gameplays and asks its resolver to show its line once
/// the countdown is reached and NeedShow agrees. OnShowMessage restarts the countdown at
/// gameplaysBeforeNextAction, and an interval of zero makes every finish qualify.
/// </summary>
public class MessageBase {
	protected MessageResolver resolver;
	protected LineMessageBase line;

	int gameplayCounter;
	int gameplaysBeforeNextAction;

	protected string assetName;
	protected int showLineCounter;

	/// <summary>
	/// counter sets the first wait and to_next the later ones: SetCounters(1, 3) shows after the
	/// next finish, then OnShowMessage makes the next show wait three more.
	/// </summary>
	protected void SetCounters (int counter, int to_next) {
		gameplayCounter = counter;
		gameplaysBeforeNextAction = to_next;
	}

	public void OnShowMessage () {
		gameplayCounter = gameplaysBeforeNextAction;
	}

	public void OnGamePlayFinished () {
		// The counter keeps dropping below zero while NeedShow is false, so the line shows at the
		// first finish after NeedShow turns true.
		gameplayCounter--;
		if (CounterReached() && NeedShow()) {
			resolver.ShowNewLine(this);
			
		}
	}

	protected bool CounterReached () {
		return gameplayCounter <= 0 || gameplaysBeforeNextAction == 0;
	}

	public virtual bool NeedShow () {
		return true;
	}

	public string GetLineAssetName () {
		return assetName;
	}

	public void SetResolver (MessageResolver res) {
		resolver = res;
	}

	public void SetLine (LineMessageBase line) {
		this.line = line;
	}

	public virtual void HangleMessage (MessageResolver.Event e) {

	}

	public void OnShowLine () {
		showLineCounter++;
		OnShowLineOverride();
	}

	public virtual void OnShowLineOverride () {
		
	}

	public LineMessageBase GetLine () {
		return line;
	}
}
