/*
 * Shows the time left until the gift as hours:minutes:seconds, read from GameData and refreshed
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ButtonGiftTimer : DNGameObject
{
    public Text timer;
    
    public override void Init()
    {
        TimeSpan giftTime = GameData.GetInstance().GetGiftTime();
        // TotalHours keeps hours past one day, so 1 day 2 h 5 min 7 s shows as 26:05:07.
        timer.text = String.Format("{0:0}:{1:00}:{2:00}", (int)giftTime.TotalHours, giftTime.Minutes, giftTime.Seconds);
    }

        // Update is called once per frame
	void Update ()
    {
        TimeSpan giftTime = GameData.GetInstance().GetGiftTime();
        timer.text = String.Format("{0:0}:{1:00}:{2:00}", (int)giftTime.TotalHours, giftTime.Minutes, giftTime.Seconds);
    }
}
