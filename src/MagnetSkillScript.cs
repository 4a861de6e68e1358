using UnityEngine;

/// <summary>
/// While time remains, tomatoes within reach move toward the horse, so it picks them up. The
/// object turns itself off when the time runs out.
/// </summary>
public class MagnetSkillScript : MonoBehaviour
{
	public Transform player;
	public float reach = 6;
	float remainTime;

	// Sent by SpiritHorseController on each magnet item.
	void AddRemainTime()
	{
		remainTime += 10;
	}

	void Update()
	{
		remainTime -= Time.deltaTime;
		if (remainTime <= 0)
		{
			remainTime = 0;
			gameObject.SetActive(false);
			return;
		}
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item"))
		{
			if (item.GetComponent<ItemScript>().itemNum == 0 && Vector3.Distance(item.transform.position, player.position) < reach)
			{
				item.transform.position = Vector3.Lerp(item.transform.position, player.position, Time.deltaTime * 10);
			}
		}
	}
}
