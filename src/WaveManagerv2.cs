/*
 * Holds the mission number and the enemies on the map, which start empty.
 */
using UnityEngine;

public class WaveManagerv2 : MonoBehaviour {
	public int Mission;
	public GameObject[] EnemysOnMap = new GameObject[0];
}
