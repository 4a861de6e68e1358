/*
 * Pulses a red warning bar whose height, opacity and pulse speed all grow as remainingPercent
 * falls.
 */
using UnityEngine;
using UnityEngine.UI;

public class HpWarningScript : MonoBehaviour
{
    float t;
    public float remainingPercent = 100;
    Image image;
    float speed = 1;
    RectTransform rectTransform;
    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime * speed;

        float r = remainingPercent * 0.01f;
        float invR = 1 - r;
        // At 40 percent, invR is 0.6, which gives a height of 180, a peak alpha of 0.36 and a
        // speed of 7.8. At 100 percent the bar is hidden.
        rectTransform.sizeDelta = Vector2.up * invR * 300;
        image.color = new Color(1, 0, 0, ((Mathf.Sin(t) + 1) * 0.2f + 0.2f) * invR);
        speed = invR * 8+3;
    }
}
