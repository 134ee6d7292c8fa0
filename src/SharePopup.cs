/*
 * Holds only a static Share flag, which keeps its value for the whole process.
 */
using UnityEngine;

public class SharePopup : MonoBehaviour {
	public static bool Share;
}
