/*
 * Keeps a single shop canvas alive across scenes. It shows the panel for two seconds on first
 * start and hides it on every scene load.
 */
using UnityEngine;

public class ShopCanvasScript : MonoBehaviour
{
    public GameObject shopPanel;

    void Start()
    {
        // If an object named ShopCanvas already exists, this copy removes itself. The survivor
        // takes that name below so OpenShopCanvas can find it.
        if (GameObject.Find("ShopCanvas"))
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        transform.name = "ShopCanvas";

        OpenPanel();
        Invoke("Close", 2);
    }

    void Close()
    {
        shopPanel.SetActive(false);
    }

    void OnLevelWasLoaded()
    {
        Close();
    }

    public void OpenPanel()
    {
        shopPanel.SetActive(true);
    }
}
