/*
 * Builds the scrollable bank list and runs its scrolling and real-money purchases. Init creates
 * one BankItem row per IAPKeys entry and fills its labels from PurchaseData; rows then forward
 * their touches here. actualPosition, the scroll offset in rows, is shared by dragging, kick
 * momentum in Update, MoveToFocus and SetAtNearest, and all of them place row i at y = 160 - 165 *
 * (actualPosition + i). A short tap buys through Unibiller, and completed purchases refresh the
 * upper bar.
 */
using UnityEngine;
using System.Collections;

public class BankItemsController : MonoBehaviour {
	public GameObject BankItemPrefab;
	public UpperBarcontroller upperBarcontroller;

	/// <summary>
	/// 1-based row that Show scrolls to the top; row n is at the top when actualPosition is -(n -
	/// 1).
	/// </summary>
	public static int BankFocus = 1;
	public static BankItemsController instance;

	/// <summary>
	/// Indexed in step with IAPValues and bankSprites; Init reads only each key's GOLD or SILVER
	/// prefix.
	/// </summary>
	string[] IAPKeys = new string[]{
		"GOLDIAP1",
		"GOLDIAP2",
		"GOLDIAP3",
		"GOLDIAP4",
		"GOLDIAP5",
		"SILVERIAP1",
		"SILVERIAP2",
		"SILVERIAP3",
		"SILVERIAP4",
		"SILVERIAP5",
	};
	/// <summary>
	/// Assigned as row PutchaseIDs only when ShopController.BackupShop is set; otherwise rows keep
	/// the PutchaseID they already carry.
	/// </summary>
	string[] IAPValues = new string[]{
		"GOLD75",
		"GOLD450",
		"GOLD1400",
		"GOLD4000",
		"GOLD7200",
		"SILVER37500",
		"SILVER225000",
		"SILVER700000",
		"SILVER2000000",
		"SILVER3600000",
	};

	private BankItem[] BankItems;
	public Sprite[] bankSprites;

	public AudioSource ClickSound;
	
	private float kick;
	
	private float actualPosition;
	
	private float startPosition;
	
	private int OldActualPosition;
	
	private float time;
	
	private bool onTouch;
	private string tag;

	// Use this for initialization
	void Start () {
		instance = this;
		tag = "[BankItemsController] ";
		Unibiller.onPurchaseComplete += onPurchaseComplete;
	}

	public void Show(){
        Global.ShopEntry++;
		this.StartCoroutine(MoveToFocus);
	}

	IEnumerator MoveToFocus(){
        yield return 0;
		// Steps 0.1 per frame toward -(BankFocus - 1), from either side. For example, BankFocus 3
		// targets -2 and takes about 20 frames from the top; BankFocus 1 at the top ends at once.
		while (Mathf.Abs (actualPosition - - (BankFocus - 1)) > 0.1f) {
			actualPosition += Mathf.Sign(- (BankFocus - 1) - actualPosition) * 0.1f;
			for(int i = 0; i < BankItems.Length; i++){
				BankItems[i].gameObject.transform.localPosition = new Vector3(135, 160f - 165f * (actualPosition + i), -1);
			}
			yield return 0;
		}
		actualPosition = -(BankFocus - 1);
	}
	
	// Update is called once per frame
	void Update () {
		// Momentum keeps 19/20 of kick each frame: a kick of 0.5 drops below the 0.02 cutoff after
		// about 63 frames.
		if (Mathf.Abs(kick) > 0.02f) {
			
			OldActualPosition = (int)actualPosition;
			actualPosition += kick;
			
			// Overshooting 0.4 past either end stops the momentum and eases back; with 10 rows the
			// lower limit is -7.4.
			if(actualPosition > 0.4f){
				kick = 0;
				StartCoroutine (SetAtNearest());
			}
			
			if(actualPosition < -(BankItems.Length - 3) - 0.4f){
				kick = 0;
				StartCoroutine (SetAtNearest());
			}
			
			kick = kick - kick / 20.0f;
			for(int i = 0; i < BankItems.Length; i++){
				BankItems[i].gameObject.transform.localPosition = new Vector3(135, 160f - 165f * (actualPosition + i), -1);
			}
		}else if(kick != 0 && !onTouch){
			kick = 0;
			StartCoroutine (SetAtNearest());
		}
		
	}

	private void onPurchaseComplete(PurchasableItem purchasableItem){
		upperBarcontroller.UpdateStats ();
	}

	public void Init(){
		BankItems = new BankItem[IAPKeys.Length];

		for(int i = 0; i < IAPKeys.Length; i++){
			Vector3 place = new Vector3(135, 160 - i * 165, -1);
			GameObject item = (GameObject) Instantiate(BankItemPrefab, place, gameObject.transform.rotation);
			item.transform.parent = gameObject.transform;
			item.transform.localPosition = place;
			BankItems[i] = item.GetComponent<BankItem>();
			if(ShopController.BackupShop){
				BankItems[i].PutchaseID = IAPValues[i];
			}
			BankItems[i].ID = i;
			BankItems[i].bankItemController = this;
            BankItems[i].MoneyPlaceHolder.sprite = bankSprites[i];
			if(IAPKeys[i].StartsWith("GOLD")){
				BankItems[i].FakeCurrency.text = "x"+PurchaseData.GetFakeGold(BankItems[i].PutchaseID);
				BankItems[i].RealCurrency.text = "x"+PurchaseData.GetRealGold(BankItems[i].PutchaseID);
			}else if(IAPKeys[i].StartsWith("SILVER")){
				BankItems[i].FakeCurrency.text = "x"+PurchaseData.GetFakeSilver(BankItems[i].PutchaseID);
				BankItems[i].RealCurrency.text = "x"+PurchaseData.GetRealSilver(BankItems[i].PutchaseID);
			}

			// GetDesc picks optional badges: BigSale turns on one object, MostPopular turns on
			// two.
			if(PurchaseData.GetDesc(BankItems[i].PutchaseID) == "BigSale"){
				BankItems[i].BigSale.SetActive(true);
			}
			if(PurchaseData.GetDesc(BankItems[i].PutchaseID) == "MostPopular"){
				BankItems[i].BgColored.SetActive(true);
				BankItems[i].MostPopular.SetActive(true);
			}
			BankItems[i].Init();
		}
	}

	public void OnTouchDown1()
	{
        // Halts MoveToFocus and SetAtNearest so they do not move rows under the finger.
        StopAllCoroutines();
		time = Time.time;
		onTouch = true;
		// Viewport y spans 0 to 1 over the screen, so the factor 5 makes a full-screen drag five
		// rows.
		startPosition = -Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5f;

	}
	
	public void OnTouchDrag1()
	{
		// Moves by the pointer change since the last event: a finger moving 0.1 screen heights up
		// lowers actualPosition by 0.5, so rows rise.
		actualPosition -= startPosition + Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5f;
		
		if(actualPosition > 0.4f){
			actualPosition = 0.4f;
		}else if(actualPosition < -(BankItems.Length - 3) - 0.4f){
			actualPosition = -(BankItems.Length - 3) - 0.4f;
		}
		
		startPosition = -Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5f;
		for(int i = 0; i < BankItems.Length; i++){
			BankItems[i].gameObject.transform.localPosition = new Vector3(135, 160f - 165f * (actualPosition + i), -1);
		}
        
	}
	
	public void  OnTouchUp1 (string purchasableId)
	{
        // A release within 0.4 s turns the last drag step into kick.
        if(Time.time - time < 0.4f){
			kick = -(startPosition + Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5f);
		}
        
		// A tap is a release within 0.2 s with kick at most about 0.08 rows: the list settles and
		// the row's item is bought.
		if(Time.time - time < 0.2f && Mathf.Abs(kick) < 80.0f * 0.001f + 0.00001f){
			kick = 0;
			StartCoroutine (SetAtNearest());
			Buy(purchasableId);
		}
		if(Mathf.Abs(kick) < 0.01f){
			kick = 0;
			StartCoroutine (SetAtNearest());
		}
		onTouch = false;

	}
	
	public IEnumerator SetAtNearest()
	{
		// Steps 0.08 per frame toward the nearest stop between 0 and -(rows - 3), restarting
		// itself, and rounds once within 0.05: from 0.3 it goes 0.22, 0.14, 0.06, -0.02, then 0.
		if(actualPosition - Mathf.RoundToInt(Mathf.Clamp(actualPosition, -(BankItems.Length - 3), 0)) > 0.05f){
			actualPosition -= 0.08f;
            yield return 0;
			StartCoroutine (SetAtNearest());
		}else if(actualPosition - Mathf.RoundToInt(Mathf.Clamp(actualPosition, -(BankItems.Length - 3), 0)) < -0.05f){
			actualPosition += 0.08f;
            yield return 0;
			StartCoroutine (SetAtNearest());
		}else{
			kick = 0;
			actualPosition = Mathf.RoundToInt(actualPosition);
		}
		for(int i = 0; i < BankItems.Length; i++){
			BankItems[i].gameObject.transform.localPosition = new Vector3(135, 160f - 165f * (actualPosition + i), -1);
		}
	}

    public void Buy(string purchasableId){
		// Offline only an info popup shows; online the first Unibiller item whose Id equals the
		// PurchaseData IAP id is purchased, and no match does nothing.
		if (Device.IsConnected()) {
			for (int i = 0; i < Unibiller.AllPurchasableItems.Length; i++) {
				if (Unibiller.AllPurchasableItems [i].Id == PurchaseData.GetIAPID (purchasableId)) {
					Unibiller.initiatePurchase(Unibiller.AllPurchasableItems [i],string.Empty);
					return;
				}
			}
		} else {
			PopupController.instance.ShowInfoPopup("No internet connection.",null);
		}
	}
}
