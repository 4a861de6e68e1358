/*
 * Three times in five, spawns four tomatoes in one random lane, like the aligned layout but with
 * the middle two raised by one unit.
 */
using UnityEngine;

public class LedgeStageParts : MonoBehaviour
{
    public GameObject tomato;

    // Use this for initialization
    void Start()
    {
        int i = Random.Range(0, 5);
        if (i < 3)
        {
            for (int j = 0; j < 4; j++)
            {
                // Tomatoes with j of 1 and 2 sit at height 1.3, and those with j of 0 and 3 at
                // 0.3.
                Instantiate(tomato, transform.position + new Vector3(i - 1, 0.3f + ((j > 0 && j < 3) ? 1 : 0), j * 2 - 4), Quaternion.identity, transform);
            }
        }
    }
}
