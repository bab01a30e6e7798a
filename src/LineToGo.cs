/*
 * Line that shows the player's coins against a fixed 200 and rewrites the text only when the coin
 * count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineToGo : LineMessageBase
{
	public GameObject textObject;

	int coins;

	public override void Init () {
		coins = GameData.GetInstance().GetCoins();
		UpdateText();
	}

	void UpdateText ()
	{
		textObject.GetComponent<Text>().text = coins.ToString() + "/" + 200;

	}

	/// <summary>
	/// Polls coins every frame so the text follows purchases or rewards.
	/// </summary>
	void Update () {
		if (coins != GameData.GetInstance().GetCoins()) {
			coins = GameData.GetInstance().GetCoins();
			UpdateText();
		}
	}
}
