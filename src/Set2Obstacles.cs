/*
 * Puts obstacles in two of the three lanes and leaves one random lane open.
 */
using UnityEngine;

public class Set2Obstacles : MonoBehaviour
{
    public GameObject obstacle;

    // Use this for initialization
    void Start()
    {
        // All lanes start blocked and one random index is cleared, so exactly two obstacles spawn,
        // at local x -1, 0 or 1.
        bool[] blocked = new bool[3] { true, true, true };
        blocked[Random.Range(0, 3)] = false;
        for (int i = 0; i < 3; i++)
        {
            if (blocked[i])
            {
                GameObject g = Instantiate(obstacle);
                g.transform.parent = transform;
                g.transform.localPosition = new Vector3(i - 1, 0, 0);
            }
        }
    }

}
