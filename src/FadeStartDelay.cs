/*
 * After delayTime seconds, fires the Play trigger on the first Animator found on this object or
 * its children.
 */
using UnityEngine;
using System.Collections;

public class FadeStartDelay : MonoBehaviour {

	public float delayTime ;
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds (delayTime);
		GetComponentInChildren<Animator> ().SetTrigger ("Play");
	}
}
