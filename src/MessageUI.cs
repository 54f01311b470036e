/*
 * Shows one chat bubble at a time, holding either a smiley object or a preset text, and hides it 5
 * s after the latest message.
 */
using UnityEngine.UI;
using UnityEngine;

public class MessageUI : MonoBehaviour {
	public Sprite textBox;
	public Sprite smileyBox;
	public Image buttonBG;
	public Text textlabel;
	public GameObject[] smileys;
	public string[] texts;
	public GameObject smileyImage;

	public void ShowMessage(short messageIndex) {
		// Indices below 18 select from smileys, and 18 and above select from texts at the same
		// index. Text entries 0 to 17 are never shown here. Negative or out-of-range indices are
		// ignored.
		if(messageIndex < 0 || (messageIndex < 18 ? messageIndex >= smileys.Length : messageIndex >= texts.Length)) {
			return;
		}
		// Cancelling the pending hide gives each new message its full 5 s on screen.
		CancelInvoke("hide");
		gameObject.SetActive(true);
		if(messageIndex < 18) {
			buttonBG.sprite = smileyBox;
			textlabel.gameObject.SetActive(false);
			if(smileyImage != null) {
				smileyImage.SetActive(false);
            }
			// smileyImage tracks the smiley currently shown, so the next message can turn it off.
			smileyImage = smileys[messageIndex];
			smileyImage.SetActive(true);
        } else {
			buttonBG.sprite = textBox;
			textlabel.gameObject.SetActive(true);
			if(smileyImage != null) {
				smileyImage.SetActive(false);
            }
			textlabel.text = texts[messageIndex];
        }
		Invoke("hide", 5f);
    }
	
	private void hide() {
		gameObject.SetActive(false);
    }

	void Start () {
		gameObject.SetActive(false);
	}
	
}
