using UnityEngine;

public class BackScript : MonoBehaviour
{

    public GameObject targetMenu;

    // Update is called once per frame
    void Update()
    {
        // Escape, which is also the Android back button, hides this menu and shows targetMenu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.gameObject.SetActive(false);
            targetMenu.SetActive(true);
        }
    }
}
