/*
 * On a left-button release with no lock, calls Clicked on any IClickable under the pointer; the
 * seconds it returns extend a static lock that unscaled time counts down.
 */
using UnityEngine;

public class Clicker : MonoBehaviour {
	public static float lockTime;
	public static bool touchLock { get { return lockTime > 0; } }

	void Update () {
		if (lockTime > 0)
			lockTime = Mathf.Max(0, lockTime - Time.unscaledDeltaTime);
		if (Input.GetMouseButtonUp(0) && !touchLock) {
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
				IClickable clickable = hit.transform.gameObject.GetComponent(typeof(IClickable)) as IClickable;
				if (clickable != null)
					lockTime += clickable.Clicked();
			}
		}
	}
}
