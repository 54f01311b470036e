using UnityEngine;
using UnityEngine.UI;

public class CoinsDisplay : MonoBehaviour
{

    public Text coinsLabel;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so the label follows any CoinsBank change.
        coinsLabel.text = CoinsBank.GetCoins().ToString();
    }
}
