/*
 * Spawns coinsToShower coins, the first after 0.5 s and then one every 0.1 s, each up to 80 units
 * left or right of this object and aimed at coinsText. The coin sound plays during the shower, and
 * the collected sound replaces it afterwards.
 */
using UnityEngine;

public class CoinShower : MonoBehaviour
{

    public GameObject coinsPrefab;
    public Transform coinsText;
    public int coinsToShower = 20;

    public void Shower() 
    {
        if (gameObject.activeInHierarchy == true)
        {
            InvokeRepeating("GenerateCoin", 0.5f, 0.1f);
            AudioManager.Instance.PlayCoinsSound();
        }
    }

    void StopSound() 
    {
        AudioManager.Instance.StopCoinsSound();
        AudioManager.Instance.PlayCollectedSound();
    }

    void GenerateCoin() 
    {
        coinsToShower--;
        if (coinsToShower == 0)
        {
            CancelInvoke("GenerateCoin");
            // StopSound runs half a second after the last coin spawns, switching the coin sound to
            // the collected sound.
            Invoke("StopSound", 0.5f);
        }
        Vector3 spawnPos = new Vector3(Random.Range(transform.position.x - 80, transform.position.x + 80), transform.position.y, transform.position.z);

        GameObject coinGO = (GameObject)Instantiate(coinsPrefab, spawnPos, transform.rotation, transform.root);
        coinGO.GetComponent<Coin>().target = coinsText;
    }

}
