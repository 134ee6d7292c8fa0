/*
 * Holds a text mesh and can switch its own GameObject on.
 */
using UnityEngine;

public class CountingObj : MonoBehaviour {
	public TextMesh text;

	public void Show () {
		gameObject.SetActive(true);
	}
}
