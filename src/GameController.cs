using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves the stage parts toward the horse at stageSpeed, lays new random parts ahead and removes
/// the ones behind. Holds this run's points and saves them at game over.
/// </summary>
public class GameController : MonoBehaviour
{
	// Per thousand, as NormalStageParts reads it: a skill item on 5% of parts.
	public static int skillItemIncidence = 50;
	public float stageSpeed = 10;
	public int YasaiPoint;
	public GameObject[] stagePartPrefabs;
	public float partLength = 20;
	public float viewDistance = 100;
	public GameObject resultPanel;

	List<Transform> parts = new List<Transform>();
	float front;

	void Start()
	{
		// The first part starts one length ahead, so nothing lands on the horse.
		front = partLength;
	}

	void Update()
	{
		Vector3 move = Vector3.forward * -stageSpeed * Time.deltaTime;
		foreach (Transform part in parts) part.position += move;
		front += move.z;
		while (front < viewDistance)
		{
			GameObject g = Instantiate(stagePartPrefabs[Random.Range(0, stagePartPrefabs.Length)], Vector3.forward * front, Quaternion.identity, null);
			parts.Add(g.transform);
			front += partLength;
		}
		while (parts[0].position.z < -partLength)
		{
			Destroy(parts[0].gameObject);
			parts.RemoveAt(0);
		}
	}

	public void GameOver()
	{
		stageSpeed = 0;
		if (YasaiPoint > PlayerPrefs.GetInt("BestScore")) PlayerPrefs.SetInt("BestScore", YasaiPoint);
		PlayerPrefs.SetInt("YasaiPoint", PlayerPrefs.GetInt("YasaiPoint") + YasaiPoint);
		PlayerPrefs.Save();
		resultPanel.SetActive(true);
	}
}
