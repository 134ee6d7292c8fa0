/*
 * Holds references to the in-game HUD's bonus, shop, pause, interface, skull and time objects.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {
	public TextMesh BonusText;
	public GameObject Bonus;
	public GameObject InGameShop;
	public GameObject PauseButton;
	public GameObject GameInterface;
	public GameObject skull;
	public GameObject time;
}
