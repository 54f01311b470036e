/*
 * Animates a loading label by cycling its text through "Loading", "Loading.", "Loading.." and
 * "Loading..." once a second, starting one second after Start. Text that matches none of these
 * four values is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingText : MonoBehaviour
{
	private Text waitingLabel;

	// Use this for initialization
	void Start () {
		waitingLabel = GetComponent<Text>();
		InvokeRepeating("TimeTick", 1f, 1f);
	}

	private void TimeTick() {
		if(waitingLabel.text.Equals("Loading")) {
			waitingLabel.text = "Loading.";
		}
		else if(waitingLabel.text.Equals("Loading.")) {
			waitingLabel.text = "Loading..";
		}
		else if(waitingLabel.text.Equals("Loading..")) {
			waitingLabel.text = "Loading...";
		}
		else if(waitingLabel.text.Equals("Loading...")) {
			waitingLabel.text = "Loading";
		}
	}
}
