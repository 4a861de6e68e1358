/*
 * Shows the saved best score each time this text is enabled, or 0 when no score is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class BestScoreText : MonoBehaviour
{

    void OnEnable()
    {
        GetComponent<Text>().text = PlayerPrefs.GetInt("BestScore").ToString();
    }
}
