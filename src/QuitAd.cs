/*
 * Shows the quit ad each time this object is enabled.
 */
using UnityEngine;

public class QuitAd : MonoBehaviour
{
    private void OnEnable()
    {
        AdsManager.defaultManager.ShowQuitAd();
    }
}
