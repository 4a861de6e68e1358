using UnityEngine;

public class TitleSpiritHorseScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Moves forward at 15 units per second, with no stop.
        transform.position += Vector3.forward*Time.deltaTime*15;
	}
}
