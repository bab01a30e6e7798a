/*
 * Base for a message row driven by a MessageResolver. It holds its message, resolver and asset
 * name, and offers virtual hooks for deactivation and hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineMessageBase : DNGameObject {

	protected MessageBase message;
	protected MessageResolver resolver;
	public SpriteRenderer background;

	string assetName;

	public void InitBackground (Color color) {
		// Scales the background to 1000 by 140 relative to its sprite rect, so a 100 by 70 rect
		// gets scale (10, 2).
		background.transform.localScale = new Vector3(1000f / background.sprite.rect.width, 140f / background.sprite.rect.height);
		background.color = color;
	}

	public void SetMessage (MessageBase mess) {
		message = mess;
	}

	public void SetResolver (MessageResolver res) {
		resolver = res;
	}

	public void SetAssetName (string asset) {
		assetName = asset;
	}

	public string GetAssetName () {
		return assetName;
	}

	public MessageBase GetMessage () {
		return message;
	}

	public virtual void Deactivate () { }

	public virtual void OnHideLine () { }
} 
