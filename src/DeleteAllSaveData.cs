/*
 * Wipes every PlayerPrefs key, including the score, points and skill levels.
 */
using UnityEngine;

public class DeleteAllSaveData : MonoBehaviour {
	public void DeleteAllDate () {
		PlayerPrefs.DeleteAll ();
	}
}
