/*
 * Holds an enemy's HP and AI state, and fades it to transparent over three seconds.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
	public float HP;
	public EnemyAI AI;

	public void StartDissolveAnim () {
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", 3f));
	}
}
