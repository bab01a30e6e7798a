/*
 * Places up to three message lines on screen. ResolveMessages must run first: it computes the slot
 * heights, gives each of the four messages this resolver and calls their OnGamePlayFinished.
 * Messages then ask for lines through ShowNewLine, which slides a line into the first free slot
 * tinted with that slot's colour. HideLine frees the slot and slides the line out. SendMessage
 * passes an event to every message, and SendMessageToShowedMessages passes it only to messages on
 * screen. HideAllLines stops any further showing or hiding.
 */
using System;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

public sealed class MessageResolver : EmptyUpdatable {

	private const float LINES_DISTANCE = 175f;

	private const int maxLines = 3;

	/// <summary>
	/// Indexed the same way as colors and linePositionsY; a null entry marks a free slot.
	/// </summary>
	private MessageBase[] showedMessages;

	private List<MessageBase> messages;

	private Transform parentTransform;

	private bool disabled;

	private Color[] colors;

	/// <summary>
	/// Time at which the most recently scheduled line starts moving, used to space out the show
	/// delays of lines that follow one another.
	/// </summary>
	private float lastShowLineTime;

	private float[] linePositionsY;

	public enum Event {
		changeGold,
		showGift,
		activateGift,
		newGiftAvailable,
		comeBackFromGiftState,
		comeBackFromRewardAdsState
	}

	public MessageResolver() {
		showedMessages = new MessageBase[maxLines];
		messages = new List<MessageBase>{
			new MessageUnlockHero(),
			new MessageGift(),
			new MessageToGo(),
			new MessageGiftTimer()
		};
		colors = new Color[]{
			Utils.ToUnityColor(0xF7B14DU),
			Utils.ToUnityColor(0x38D8FFU),
			Utils.ToUnityColor(0x0CE975U)
		};
		lastShowLineTime = 0.7f;
		linePositionsY = new float[maxLines];
	}

	public LineMessageBase ShowNewLine(MessageBase message) {
		if (disabled) {
			return null;
		}
		for (int i = 0; i < showedMessages.Length; i++) {
			if (showedMessages[i] != null && showedMessages[i] == message) {
				return null;
			}
		}
		int freeSlot = -1;
		for (int j = 0; j < showedMessages.Length; j++) {
			if (showedMessages[j] == null) {
				freeSlot = j;
				break;
			}
		}
		if (freeSlot == -1) {
			return null;
		}
		// Lines queue 0.2 s apart: with lastShowLineTime at 0.9 and liveTime at 0.2, the delay is
		// 0.9. After more than 1 s without a new line, the delay resets to 0.5.
		float delay = lastShowLineTime - liveTime + 0.2f;
		if (liveTime - lastShowLineTime > 1f) {
			delay = 0.5f;
		}
		lastShowLineTime = liveTime + delay;
		float duration = 0.25f;
		string lineAssetName = message.GetLineAssetName();
		LineMessageBase lineMessageBase = Utils.CreateResource(lineAssetName).GetComponent<LineMessageBase>();
		lineMessageBase.SetMessage(message);
		message.SetLine(lineMessageBase);
		lineMessageBase.SetAssetName(lineAssetName);
		lineMessageBase.SetResolver(this);
		lineMessageBase.transform.SetParent(parentTransform);
		// Colour follows the slot, not the message, so slot 0 always gets the first colour.
		lineMessageBase.InitBackground(colors[freeSlot]);
		showedMessages[freeSlot] = message;
		// The line starts 1000 units to the left and flattened to zero height, then slides to x 0
		// while growing to full height.
		lineMessageBase.transform.localPosition = new Vector3(-1000f, linePositionsY[freeSlot], -0.1f);
		lineMessageBase.transform.DOLocalMoveX(0f, duration, false).SetDelay(delay);
		RunAllShowTweens(lineMessageBase.transform);
		lineMessageBase.transform.localScale = new Vector3(1f, 0f, 1f);
		lineMessageBase.transform.DOScaleY(1f, duration).SetDelay(delay);
		lineMessageBase.Init();
		message.OnShowLine();
		return lineMessageBase;
	}

	public void HideLine(LineMessageBase line, Action on_complete, float delay) {
		if (disabled) {
			return;
		}
		// Clears every slot that holds this line's message. on_complete runs at once, not after
		// the 0.25 s exit tween.
		for (int i = 0; i < showedMessages.Length; i++) {
			if (showedMessages[i] == line.GetMessage()) {
				showedMessages[i] = null;
			}
		}
		float duration = 0.25f;
		line.transform.DOLocalMoveX(1000f, duration, false).SetDelay(delay);
		line.transform.DOScaleY(0f, duration).SetDelay(delay).OnComplete(delegate {
			UnityEngine.Object.Destroy(line.gameObject);
		});
		line.OnHideLine();
		if (on_complete != null) {
			on_complete();
		}
	}

	private void HideLineCosmetic(LineMessageBase line) {
		line.transform.DOKill();
		line.transform.DOScaleY(0f, 0.2f).OnComplete(KillObject);
	}

	public void SetTransform(Transform trans) {
		parentTransform = trans;
	}

	public void ResolveMessages() {
		CalcLinesY();
		foreach (MessageBase message in messages) {
			message.SetResolver(this);
		}
		for (int i = 0; i < messages.Count; i++) {
			messages[i].OnGamePlayFinished();
		}
	}

	/// <summary>
	/// With a spacing of 175, the raw heights are 245, 70 and -105. The swap puts slot 0 at 70 and
	/// slot 1 at 245, so the first line sits in the middle and the second sits above it.
	/// </summary>
	private void CalcLinesY() {
		float totalHeight = LINES_DISTANCE * (maxLines - 1);
		for (int i = 0; i < maxLines; i++) {
			linePositionsY[i] = totalHeight / 2f - LINES_DISTANCE * i + 70f;
		}
		float swap = linePositionsY[1];
		linePositionsY[1] = linePositionsY[0];
		linePositionsY[0] = swap;
	}

	/// <summary>
	/// Runs show tweens on every descendant, recursively, and adds each DNGuiObject to LoseState,
	/// so the line's widgets join that state's objects.
	/// </summary>
	private void RunAllShowTweens(Transform transform) {
		if (disabled) {
			return;
		}
		if (transform.childCount > 0) {
			foreach (Transform child in transform) {
				foreach (DNShowGuiTweenBase tween in child.GetComponents<DNShowGuiTweenBase>()) {
					tween.Run();
				}
				RunAllShowTweens(child.transform);
				DNGuiObject guiObject = child.GetComponent<DNGuiObject>();
				if (guiObject) {
					LoseState.GetInstance().AddGameObject(guiObject);
					LoseState.GetInstance().AddGuiObject(guiObject);
				}
			}
		}
	}

	public void SendMessage(Event e) {
		foreach (MessageBase message in messages) {
			message.HangleMessage(e);
		}
	}

	public void SendMessageToShowedMessages(Event e) {
		foreach (MessageBase messageBase in showedMessages) {
			if (messageBase != null) {
				messageBase.HangleMessage(e);
			}
		}
	}

	/// <summary>
	/// Kills running tweens and collapses every shown line but leaves showedMessages filled.
	/// Because disabled stays set, ShowNewLine and HideLine return at once from then on.
	/// </summary>
	public void HideAllLines() {
		disabled = true;
		foreach (MessageBase messageBase in showedMessages) {
			if (messageBase != null) {
				LineMessageBase line = messageBase.GetLine();
				if (line) {
					HideLineCosmetic(line);
				}
			}
		}
	}
}
