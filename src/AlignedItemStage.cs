/*
 * Three times in five, spawns four tomatoes in one random lane of this stage part, spaced two
 * units apart along z.
 */
using UnityEngine;

public class AlignedItemStage : MonoBehaviour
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
                // The lane x is i-1, so -1, 0 or 1, and z runs -4, -2, 0, 2.
                Instantiate(tomato, transform.position + new Vector3(i - 1, 0.3f, j * 2 - 4), Quaternion.identity, transform);
            }
        }
    }
}
