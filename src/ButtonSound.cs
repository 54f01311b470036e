/*
 * Plays the shared button click through AudioManager.Instance.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{

    public void OnClick()
    {
        AudioManager.Instance.PlayButtonSound();
    }

}
