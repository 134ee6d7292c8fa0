/*
 * A bank shop row: mouse touches go to bankItemController, which scrolls and buys, and Update
 * keeps Cost equal to the localized price of the item Init looks up from PutchaseID.
 */
using UnityEngine;

public class BankItem : MonoBehaviour {
	public BankItemsController bankItemController;
	public int ID;
	private float time;
	public SpriteRenderer MoneyPlaceHolder;
	public TextMesh RealCurrency;
	public TextMesh FakeCurrency;
	public TextMesh Cost;
	public GameObject BigSale;
	public GameObject MostPopular;
	public GameObject BgColored;
	public string PutchaseID;
	private PurchasableItem Purchase;

	// Use this for initialization
	void Start () {
	
	}

	public void Init(){
		// Purchase stays null until the item is found, and Update calls Init again each frame
		// while it is null.
		Purchase = Unibiller.GetPurchasableItemById(PurchaseData.GetIAPID(PutchaseID));
	}

	// Update is called once per frame
	void Update () {
		if(Cost != null && Purchase != null && Purchase.localizedPriceString != null)
		{

			if(Cost.text != Purchase.localizedPriceString){
				Cost.text = Purchase.localizedPriceString;	
			}	

		}else if(Purchase == null)
		{
			Init();
		}
	}

	void OnMouseDown(){
		// While Clicker.touchLock is set, touches neither scroll nor buy.
		if(!Clicker.touchLock){
			bankItemController.OnTouchDown1();
		}
	}
	
	void OnMouseDrag(){
		if(!Clicker.touchLock){
			bankItemController.OnTouchDrag1();
		}
	}
	
	void OnMouseUp(){
		if(!Clicker.touchLock){
			bankItemController.OnTouchUp1 (PutchaseID);
		}
	}

	public void Buy(){
		bankItemController.Buy (PutchaseID);
	}
}
