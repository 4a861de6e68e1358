/*
 * Asks the object named ShopCanvas to show its shop panel.
 */
using UnityEngine;

public class OpenShopCanvas : MonoBehaviour
{
    public void Open()
    {
        GameObject.Find("ShopCanvas").SendMessage("OpenPanel");
    }
}
