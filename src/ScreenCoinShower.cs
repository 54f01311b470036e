/*
 * Shower spawns a given number of coins, one every 0.03 s after a 0.5 s delay. Each coin appears
 * at a random x within 50 units of this object and moves at double speed. The sound stops 0.5 s
 * after the last coin: 20 coins finish spawning at about 1.07 s.
 */
using UnityEngine;

public class ScreenCoinShower : MonoBehaviour
{
    public GameObject coinsPrefab;
    public int coinsToShower = 20;

    public void Shower(int coins)
    {
        coinsToShower = coins;
        InvokeRepeating("GenerateCoin", .5f, 0.03f);
        AudioManager.Instance.PlayCoinsSound();
    }

    private void StopSound()
    {
        AudioManager.Instance.StopCoinsSound();
    }

    private void GenerateCoin()
    {
        coinsToShower--;
        if (coinsToShower == 0)
        {
            CancelInvoke("GenerateCoin");
            Invoke("StopSound", 0.5f);
        }

        Vector3 randomCoinPosition = new Vector3(UnityEngine.Random.Range(transform.position.x - 50, transform.position.x + 50), transform.position.y, transform.position.z);
        GameObject coin = Instantiate(coinsPrefab, randomCoinPosition, transform.rotation, transform.root) as GameObject;
        coin.GetComponent<Coin>().speed *= 2;
    }
}
