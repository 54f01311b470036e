/*
 * LoadScene stores the target scene and ad flag in statics and spawns the SceneLoader prefab from
 * Resources. That instance's Start waits 2 s, loads the scene asynchronously and shows the
 * pre-level ad once, when progress passes 0.1. Update blinks the loading object every 0.5 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public static string sceneToLoad = string.Empty;
    private static bool showad = false;
    public GameObject loading;
    public float blinkDelay = 0.5f;

    public static void LoadScene(string sceneName, bool showAd)
    {
        // WaitForSeconds in Start uses scaled time, so a paused timeScale of 0 would stop the load
        // from ever starting.
        Time.timeScale = 1;
        sceneToLoad = sceneName;
        showad = showAd;
        Instantiate(Resources.Load<GameObject>("SceneLoader"));
        AudioManager.Instance.StopDiceRollSound();
        AudioManager.Instance.StopTimerSound();
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(2);
        AsyncOperation asyn = SceneManager.LoadSceneAsync(sceneToLoad);
        while (!asyn.isDone)
        {
            if (asyn.progress > 0.1f && showad)
            {
                showad = false;
                AdsManager.defaultManager.ShowPreLevelAd();
            }
            yield return null;
        }
    }

    public static string CurrentSceneName
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    private void Update()
    {
        if (loading != null)
        {
            blinkDelay -= Time.deltaTime;
            if (blinkDelay <= 0)
            {
                blinkDelay = 0.5f;
                loading.SetActive(!loading.activeInHierarchy);
            }
        }
    }
}
