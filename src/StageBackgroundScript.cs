/*
 * Scatters a random number of background props, fewer than maxNumberOfParts, on both sides of the
 * track.
 */
using UnityEngine;

public class StageBackgroundScript : MonoBehaviour
{

	public GameObject[] backgroundPartPrefab;
	public int maxNumberOfParts;

	// Use this for initialization
	void Start ()
	{
		int num = Random.Range (0, maxNumberOfParts);
		for (int i = 0; i < num; i++)
        {
            // An x from -12 to 12 ends up between -14.5 and -2.5 on the left or between 2.5 and
            // 14.5 on the right, which leaves the middle clear.
            float x = Random.Range(-12f, 12f);
            if (x > 0) x += 5;
            x -= 2.5f;
			Instantiate (backgroundPartPrefab [Random.Range (0, backgroundPartPrefab.Length)], transform.position + new Vector3 (x, 0, Random.Range (-9, 9)), Quaternion.Euler(new Vector3(0,135,0)), transform);
		}
	}
}
