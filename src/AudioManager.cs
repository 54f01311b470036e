/*
 * Holds one AudioSource per game sound and gives each a Play method, plus Stop methods for the
 * looping or long ones; other scripts reach it through the static Instance. Awake makes the first
 * copy the shared instance and keeps it alive across scene loads.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public AudioSource bgmAudioSource;
    public AudioSource rollSound;
    public AudioSource timerSound;
    public AudioSource cutSound;
    public AudioSource coinSound;
    public AudioSource coinsCollected;
    public AudioSource buttonSound;
    public AudioSource connectingSound;
    public AudioSource connectedSound;
    public AudioSource spinnerSound;
    public AudioSource jumpSound;
    public AudioSource safeSound;

    #region Static Accessors

    /// <summary>
    /// Set only in Awake, so it stays null until the first AudioManager wakes, and any call through
    /// Instance before then fails on null.
    /// </summary>
    private static AudioManager _instance = null;

    public static AudioManager Instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    /// <summary>
    /// The first copy becomes Instance and survives scene loads. A later copy, such as the one in
    /// the home scene when it loads again, is destroyed.
    /// </summary>
    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayBackgroundMusic()
    {
        bgmAudioSource.Play();
    }

    public void PlaySafeSound() 
    {
        safeSound.Play();
    }

    public void PlayJumpSound()
    {
        // PlayOneShot layers the clip over a jump that is still sounding, so quick repeated jumps
        // don't cut each other off, unlike Play, which restarts the source.
        jumpSound.PlayOneShot(jumpSound.clip);
    }

    public void PlaySpinnerSound()
    {
        spinnerSound.Play();
    }

    public void StopSpinnerSound()
    {
        spinnerSound.Stop();
    }

    public void PlayButtonSound()
    {
        buttonSound.Play();
    }

    public void PlayConnectingSound()
    {
        connectingSound.Play();
    }

    public void PlayConnectedSound()
    {
        connectedSound.Play();
    }

    public void StopConnectingSound()
    {
        connectingSound.Stop();
    }

    public void PlayCoinsSound()
    {
        coinSound.Play();
    }

    public void PlayCollectedSound()
    {
        coinsCollected.Play();
    }

    public void StopCoinsSound()
    {
        coinSound.Stop();
    }

    public void PlayDiceRollSound()
    {
        rollSound.Play();
    }

    public void StopDiceRollSound()
    {
        rollSound.Stop();
    }

    public void PlayTimerSound()
    {
        timerSound.Play();
    }

    public void StopTimerSound()
    {
        timerSound.Stop();
    }

    public void PlayCutSound()
    {
        cutSound.Play();
    }

}
