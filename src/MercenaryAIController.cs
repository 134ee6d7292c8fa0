/*
 * Holds a mercenary's HP, starting at 100, and its GameController link.
 */
using UnityEngine;

public class MercenaryAIController : MonoBehaviour {
	public GameController gameController;
	public float HP = 100f;
}
