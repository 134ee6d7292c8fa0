/*
 * A MonoBehaviour that holds only the boss's HP value.
 */
using UnityEngine;

public class BossController : MonoBehaviour {
	public float HP;
}
