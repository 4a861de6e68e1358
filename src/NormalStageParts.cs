/*
 * Spawns one random skill item above this part with a chance of skillItemIncidence in 1000.
 */
using UnityEngine;

public class NormalStageParts : MonoBehaviour
{
    public GameObject[] skillItems;

    int incidence;

	void Start ()
    {
        incidence = GameController.skillItemIncidence;
        // An incidence of 50 gives a 5 percent chance, and 1000 or more always spawns an item.
        int i = Random.Range(0, 1000);
        if(i < incidence) Instantiate(skillItems[Random.Range(0, skillItems.Length)], transform.position + Vector3.up * 0.7f, Quaternion.identity, transform);
    }
}
