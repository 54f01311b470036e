/*
 * Shows each sprite in turn once, timed evenly over the AudioSource clip, then stops back on the
 * first sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BannerAd : Image {
	float frameDelay;
	public AudioSource audioSource;
	public int currentIndex;
	public Sprite[] images;

	protected override void OnEnable(){
		base.OnEnable ();
		currentIndex = 0;
		sprite = images [currentIndex];
		audioSource = GetComponent<AudioSource> ();
		// A 3-second clip with 6 sprites gives 0.5 seconds per frame.
		frameDelay = audioSource.clip.length / images.Length;
		audioSource.Play ();
		InvokeRepeating ("UpdateFrame", frameDelay, frameDelay);
	}

	void UpdateFrame(){
		currentIndex++;
		// After the last sprite it wraps to index 0 and stops repeating.
		if (currentIndex == images.Length) {
			currentIndex = 0;
			CancelInvoke ("UpdateFrame");
		}
		sprite = images [currentIndex];
	}
}
