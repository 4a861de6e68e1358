/*
 * Places one obstacle at local x -1, 0 or 1, because integer Random.Range leaves out its upper
 * bound of 2.
 */
using UnityEngine;

public class SetObstacle : MonoBehaviour
{
    public GameObject obstacle;

    // Use this for initialization
    void Start()
    {
        GameObject g = Instantiate(obstacle);
        g.transform.parent = transform;
        g.transform.localPosition = new Vector3(Random.Range(-1, 2), 0, 0);
    }
}
