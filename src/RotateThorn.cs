using UnityEngine;

public class RotateThorn : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spins 720 degrees per second and sways ±0.8 along x with a period of about 6.3 s.
        transform.eulerAngles = Vector3.forward * Time.time * 720;
        transform.localPosition = Vector3.right * Mathf.Sin(Time.time) * 0.8f;
    }
}
