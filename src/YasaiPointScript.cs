/*
 * Refreshes this text with the saved YasaiPoint total about once a second by polling PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class YasaiPointScript : MonoBehaviour
{
    Text yasaText;
    void Start()
    {
        yasaText = GetComponent<Text>();
        StartCoroutine("Yasa");
    }

    IEnumerator Yasa()
    {
        while (true)
        {
            yasaText.text = PlayerPrefs.GetInt("YasaiPoint").ToString();

            // Each cycle waits one second and then two frame ends before reading the value again.
            yield return new WaitForSeconds(1);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }
    }
}
