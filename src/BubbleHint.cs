/*
 * Speech bubble that shows a localized hint and, after Show, turns itself off once 2.5 s have
 * passed. Hide turns it off at once.
 */
using UnityEngine;
using TMPro;

public class BubbleHint : MonoBehaviour {
    private float liveTime;
    private bool showed = false;

    public void Start()
    {
        GetComponentInChildren<TextMeshPro>().SetText(DNStringManager.GetInstance().GetString("SHOOT_THE_ROPE_NOT_ME"));
    }

    public void Show()
    {
        // Show resets the timer, so calling it again while the bubble is visible restarts the 2.5
        // s.
        liveTime = 0;
        showed = true;
    }

	// Update is called once per frame
	void Update () {
	    if (showed)
        {
            liveTime += Time.deltaTime;
            if (liveTime>2.5f)
            {
                showed = false;
                this.gameObject.SetActive(false);               
            }
        }
	}

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
