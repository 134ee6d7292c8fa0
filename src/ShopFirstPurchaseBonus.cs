/*
 * Opens the shop and slides this panel away when clicked, and fills its labels with fixed bonus
 * amounts at start.
 */
using UnityEngine;

public class ShopFirstPurchaseBonus : MonoBehaviour, IClickable {
    public TextMesh DOUBLE_CASH;
    public TextMesh DOUBLE_EXPERIENCE;
    public TextMesh DOUBLE_FATAL;
    public TextMesh FIRE_RATE_UP;
    public TextMesh POWER_UP;
    
    public TextMesh GoldCoins;
    public TextMesh SilverCoins;
    public TextMesh Grenade;
    public TextMesh Medkit;
    
    public ShopController shopController;

    #region IClickable implementation

    public float Clicked ()
    {
        shopController.Show();
	
	// Moves this object to (0,-790,0) over 0.6 seconds with a cubic ease-out while the shop opens.
	iTween.MoveTo (gameObject,iTween.Hash("position",new Vector3(0,-790,0),"time",0.6f,"easetype",iTween.EaseType.easeOutCubic));	

		return 0;
    }

    #endregion

    void Start () {
	// The amounts are constants written here, not read from any data source.
	DOUBLE_CASH.text = "x" + 3.ToString();
	DOUBLE_EXPERIENCE.text = "x" + 3.ToString();
	DOUBLE_FATAL.text = "x" + 3.ToString();
	FIRE_RATE_UP.text = "x" + 3.ToString();
	POWER_UP.text = "x" + 3.ToString();
	
	
	GoldCoins.text = "x" + 50.ToString();
	SilverCoins.text = "x" + 10000.ToString();
	Grenade.text = "x" + 5.ToString();
	Medkit.text = "x" + 5.ToString();
    }
}
