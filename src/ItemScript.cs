using UnityEngine;

public class ItemScript : MonoBehaviour
{
	// 0 tomato, 1 magnet, 2 shield, as SpiritHorseController reads it.
	public int itemNum;
	public int itemValue;
}
