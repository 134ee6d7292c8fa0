/*
 * Builds the boost shop list and sells boosts for GoldCoins. Start calls Init, which creates a
 * BoostItem row per BoostObjects entry, leaving out up to three of the entries at indexes 0 to 2,
 * then refreshes the counters. Rows forward touches here; dragging, kick momentum in Update and
 * SetAtNearest share actualPosition, the scroll offset in rows, with row i at y = 160 - 120 *
 * (actualPosition + i). A tap calls Buy, which checks the level lock and balance and shows a popup
 * whose confirm callback debits gold and grants the boost; the three one-time boosts also rebuild
 * the rows through Clear.
 */
using UnityEngine;
using System.Collections;

public class BoostItemController : MonoBehaviour {
	public static BoostItemController instance;
	public ShopController shopController;
	public PopupController popupController;
	public GameObject BoostItemPrefab;
	public TextMesh DoubleExpAmount;
	public TextMesh FireRateAmount;
	public TextMesh PowerUpAmount;
	public TextMesh DoubleCashAmount;
	public TextMesh DoubleFatal;
	public AudioSource ClickAudio;
	
	private float kick;
	
	private float actualPosition;
	
	private float startPosition;
	
	private int OldActualPosition;
	
	private float time;
	
	private bool onTouch;

	private BoostItem[] BoostItems;
	/// <summary>
	/// Init ties indexes 0, 1 and 2 to the INFINITE_BULLETS, NO_RELOAD and ARMOR_PIERCING_BULLET
	/// checks.
	/// </summary>
	public BoostObject[] BoostObjects;
	private BoostObject boostObj;

	// Use this for initialization
	void Start () {
		instance = this;
		Init ();
		UpdateBoostAmount ();
	}

	/// <summary>
	/// Rewrites the five counters from Global and refreshes the upper bar stats; every purchase
	/// callback ends here.
	/// </summary>
	public void UpdateBoostAmount(){
		DoubleExpAmount.text = "x" + Global.GetBoostAmount (BoostEnum.DOUBLE_EXPERIENCE);
		FireRateAmount.text = "x" + Global.GetBoostAmount (BoostEnum.FIRE_RATE_UP);
		PowerUpAmount.text = "x" + Global.GetBoostAmount (BoostEnum.POWER_UP);
		DoubleCashAmount.text = "x" + Global.GetBoostAmount (BoostEnum.DOUBLE_CASH);
		DoubleFatal.text = "x" + Global.GetBoostAmount (BoostEnum.DOUBLE_FATAL);

		shopController.menuController.upperBarcontroller.UpdateStats ();
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame adds kick and keeps 19/20 of it until it falls below 0.02; past 0.4 at either
		// end the momentum stops and SetAtNearest eases back.
		if (Mathf.Abs(kick) > 0.02f) {
			
			OldActualPosition = (int)actualPosition;
			actualPosition += kick;
			
			if(actualPosition > 0.4f){
				kick = 0;
				StartCoroutine (SetAtNearest());
			}
			
			// The last stop is -(rows - 4); with 8 rows the limit is -4.4.
			if(actualPosition < -(BoostItems.Length - 4) - 0.4f){
				kick = 0;
				StartCoroutine (SetAtNearest());
			}
			
			kick = kick - kick / 20.0f;
			for(int i = 0; i < BoostItems.Length; i++){
				BoostItems[i].gameObject.transform.localPosition = new Vector3(135, 160f - 120f * (actualPosition + i), -1);
			}
		}else if(kick != 0 && !onTouch){
			kick = 0;
			StartCoroutine (SetAtNearest());
		}
		
	}

	private void Init(){
		// Counts how many rows Init leaves out, to size BoostItems.
		int skipped = 0;
		if(Global.GetBoostAmountICloude(BoostEnum.INFINITE_BULLETS) == -1){
			skipped = skipped + 1;
		}
		
		if(Global.GetBoostAmountICloude(BoostEnum.NO_RELOAD) == -1){
			skipped = skipped + 1;
		}
		
		if(Global.GetBoostAmountICloude(BoostEnum.ARMOR_PIERCING_BULLET) == -1){
			skipped = skipped + 1;
		}
		
		// Sized for the remaining rows; row counts those actually filled.
		BoostItems = new BoostItem[BoostObjects.Length - skipped];
		int row = 0;
		
		for(int i = 0; i < BoostObjects.Length; i++){
			
			// A skip needs both an amount of -1 and the matching index.
			if(Global.GetBoostAmount(BoostEnum.INFINITE_BULLETS) == -1 && i == 0){
				continue;
			}
			
		   else if(Global.GetBoostAmount(BoostEnum.NO_RELOAD) == -1 && i == 1){
				continue;
			}
			
		   else if(Global.GetBoostAmount(BoostEnum.ARMOR_PIERCING_BULLET) == -1 && i == 2){
				continue;
			}
			
			// Rows are placed by row rather than i, so skipped entries leave no gap.
			Vector3 place = new Vector3(135, 160 - row * 120, -1);
			GameObject item = (GameObject) Instantiate(BoostItemPrefab, place, gameObject.transform.rotation);
			item.transform.parent = gameObject.transform;
			item.transform.localPosition = place;
			BoostItems[row] = item.GetComponent<BoostItem>();
			BoostItems[row].boostItemController = this;
			BoostItems[row].BoostPlaceHolder.sprite = BoostObjects[i].BoostTexture;
			BoostItems[row].Name.text = BoostObjects[i].Name;
			BoostItems[row].Infinite = BoostObjects[i].UnlimitedUse;
			BoostItems[row].Cost.text = BoostObjects[i].Cost.ToString();
			BoostItems[row].boost = BoostObjects[i].boost;
			// Init runs after Infinite is set, since it picks the visible labels from it.
			BoostItems[row].Init();
			row = row + 1;
		}
	}

	/// <summary>
	/// Destroys every row and builds them again, so the rows follow changed skip amounts.
	/// </summary>
	private void Clear(){
		for(int i = 0; i < BoostItems.Length; i++){
			Destroy(BoostItems[i].gameObject);
		}
		Init ();
	}
	
	public void OnTouchDown1()
	{
        // Halts SetAtNearest so it does not move rows under the finger; pointer y times -5 puts
        // drag deltas in rows.
        StopAllCoroutines();
		time = Time.time;
		onTouch = true;
		startPosition = -Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5f;
		
	}
	
	public void OnTouchDrag1()
	{
		// Moving the finger 0.1 screen heights up lowers actualPosition by 0.5 rows; it is clamped
		// 0.4 past either stop.
		actualPosition -= startPosition + Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5f;
		
		if(actualPosition > 0.4f){
			actualPosition = 0.4f;
		}else if(actualPosition < -(BoostItems.Length - 4) - 0.4f){
			actualPosition = -(BoostItems.Length - 4) - 0.4f;
		}
		
		startPosition = -Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5f;
		for(int i = 0; i < BoostItems.Length; i++){
			BoostItems[i].gameObject.transform.localPosition = new Vector3(135, 160f - 120f * (actualPosition + i), -1);
		}
        
	}
	
	public void  OnTouchUp1 (BoostEnum id)
	{
        if(Time.time - time < 0.4f){
			// A release within 0.4 s turns the last drag step into momentum.
			kick = -(startPosition + Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5f);
		}
        
		// A tap within 0.3 s with kick up to about 0.08 rows buys this boost; settling is left to
		// the check below or to Update.
		if(Time.time - time < 0.3f && Mathf.Abs(kick) < 80.0f * 0.001f + 0.0001f){
			Buy (id);
		}
		if(Mathf.Abs(kick) < 0.01f){
			kick = 0;
			StartCoroutine (SetAtNearest());
		}
		onTouch = false;
		
	}
	
	public IEnumerator SetAtNearest()
	{
		// Moves 0.08 per frame toward the nearest whole stop between 0 and -(rows - 4), starting a
		// fresh copy each step, and rounds once within 0.05: from -0.2 it goes -0.12, -0.04, then
		// 0.
		if(actualPosition - Mathf.RoundToInt(Mathf.Clamp(actualPosition, -(BoostItems.Length - 4), 0)) > 0.05f){
			actualPosition -= 0.08f;
            yield return 0;
			StartCoroutine (SetAtNearest());
		}else if(actualPosition - Mathf.RoundToInt(Mathf.Clamp(actualPosition, -(BoostItems.Length - 4), 0)) < -0.05f){
			actualPosition += 0.08f;
            yield return 0;
			StartCoroutine (SetAtNearest());
		}else{
			kick = 0;
			actualPosition = Mathf.RoundToInt(actualPosition);
		}
		for(int i = 0; i < BoostItems.Length; i++){
			BoostItems[i].gameObject.transform.localPosition = new Vector3(135, 160f - 120f * (actualPosition + i), -1);
		}
	}
	
	public BoostObject GetBoost(BoostEnum boost)
	{
		// Returns the first entry with this boost, or null; Buy dereferences the result, so each
		// boost it handles needs an entry.
		for(int i = 0; i < BoostObjects.Length; i++){
			if(BoostObjects[i].boost == boost){
				return BoostObjects[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Each case: below LvLock an info popup shows both levels; with enough GoldCoins a buy popup
	/// offers the price with a confirm callback; otherwise a not-enough-gold popup can open the
	/// shop with a store tag. Other boosts only play the click.
	/// </summary>
	public void Buy(BoostEnum boost){
		ClickAudio.Play();
		boostObj = GetBoost(boost);
		switch(boost){
		case BoostEnum.ARMOR_PIERCING_BULLET:
			if(boostObj.LvLock > Global.Lvl){
				// For LvLock 5 at level 3 this reads unlocked at Level 5 and Your Level is now 3.
				string message = "This extra item is \n unlocked at Level " + boostObj.LvLock.ToString () + ".\nYour Level is now " + Global.Lvl + ".";
				popupController.ShowInfoPopup(message, null);
			}else{
				// The balance is only checked here; the gold is debited in the callback once the
				// buy popup is confirmed.
				if(Unibiller.GetCurrencyBalance("GoldCoins") >= 500)
				{
					popupController.ShowBuyItemGoldPopup(500, BuyArmorPiercingBullet, delegate(){});
				}
				else
				{
					// Confirming opens the shop with this boost's store tag; cancelling does
					// nothing.
					popupController.ShowBuyItemNoEnoughtGoldPopup(500, delegate() { popupController.GoToShop("booststore.ARM_PRC_BL."); }, delegate{});
				}
			}
			break;
		case BoostEnum.DOUBLE_CASH:
			if(boostObj.LvLock > Global.Lvl){
				string message = "This extra item is \n unlocked at Level " + boostObj.LvLock.ToString () + ".\nYour Level is now " + Global.Lvl + ".";
				popupController.ShowInfoPopup(message, null);
			}else{
				// Price 10 must match the debit in BuyDoubleCash.
				if(Unibiller.GetCurrencyBalance("GoldCoins") >= 10)
				{
					popupController.ShowBuyItemGoldPopup(10, BuyDoubleCash, delegate(){});
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(10, delegate() { popupController.GoToShop("booststore.DBLE_CASH."); }, delegate{});
				}
			}
			break;
		case BoostEnum.DOUBLE_EXPERIENCE:
			if(boostObj.LvLock > Global.Lvl){
				string message = "This extra item is \n unlocked at Level " + boostObj.LvLock.ToString () + ".\nYour Level is now " + Global.Lvl + ".";
				popupController.ShowInfoPopup(message, null);
			}else{
				// Price 8, matched by BuyDoubleExp.
				if(Unibiller.GetCurrencyBalance("GoldCoins") >= 8)
				{
					popupController.ShowBuyItemGoldPopup(8, BuyDoubleExp, delegate(){});
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(8, delegate() { popupController.GoToShop("booststore.DBLE_XP."); }, delegate{});
				}
			}
			break;
		case BoostEnum.DOUBLE_FATAL:
			if(boostObj.LvLock > Global.Lvl){
				string message = "This extra item is \n unlocked at Level " + boostObj.LvLock.ToString () + ".\nYour Level is now " + Global.Lvl + ".";
				popupController.ShowInfoPopup(message, null);
			}else{
				// Price 5, matched by BuyDoubleFatal.
				if(Unibiller.GetCurrencyBalance("GoldCoins") >= 5)
				{
					popupController.ShowBuyItemGoldPopup(5, BuyDoubleFatal, delegate(){});
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(5, delegate() { popupController.GoToShop("booststore.DBLE_FTAL."); }, delegate{});
				}
			}
			break;
		case BoostEnum.FIRE_RATE_UP:
			if(boostObj.LvLock > Global.Lvl){
				string message = "This extra item is \n unlocked at Level " + boostObj.LvLock.ToString () + ".\nYour Level is now " + Global.Lvl + ".";
				popupController.ShowInfoPopup(message, null);
			}else{
				// Price 6, matched by BuyFireRateUp.
				if(Unibiller.GetCurrencyBalance("GoldCoins") >= 6)
				{
					popupController.ShowBuyItemGoldPopup(6, BuyFireRateUp, delegate(){});
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(6, delegate() { popupController.GoToShop("booststore.FRE_RTE_UP."); }, delegate{});
				}
			}
			break;
		case BoostEnum.INFINITE_BULLETS:
			if(boostObj.LvLock > Global.Lvl){
				string message = "This extra item is \n unlocked at Level " + boostObj.LvLock.ToString () + ".\nYour Level is now " + Global.Lvl + ".";
				popupController.ShowInfoPopup(message, null);
			}else{
				// Price 1000, matched by BuyInfiBullets.
				if(Unibiller.GetCurrencyBalance("GoldCoins") >= 1000)
				{
					popupController.ShowBuyItemGoldPopup(1000, BuyInfiBullets, delegate(){});
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(1000, delegate() { popupController.GoToShop("booststore.INFNT_BL."); }, delegate{});
				}
			}
			break;
		case BoostEnum.NO_RELOAD:
			if(boostObj.LvLock > Global.Lvl){
				string message = "This extra item is \n unlocked at Level " + boostObj.LvLock.ToString () + ".\nYour Level is now " + Global.Lvl + ".";
				popupController.ShowInfoPopup(message, null);
			}else{
				// Price 300, matched by BuyNoReload.
				if(Unibiller.GetCurrencyBalance("GoldCoins") >= 300)
				{
					popupController.ShowBuyItemGoldPopup(300, BuyNoReload, delegate(){});
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(300, delegate() { popupController.GoToShop("booststore.NO_RELOAD."); }, delegate{});
				}
			}
			break;
		case BoostEnum.POWER_UP:
			if(boostObj.LvLock > Global.Lvl){
				string message = "This extra item is \n unlocked at Level " + boostObj.LvLock.ToString () + ".\nYour Level is now " + Global.Lvl + ".";
				popupController.ShowInfoPopup(message, null);
			}else{
				// Price 8, matched by BuyPowerUp.
				if(Unibiller.GetCurrencyBalance("GoldCoins") >= 8)
				{
					popupController.ShowBuyItemGoldPopup(8, BuyPowerUp, delegate(){});
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(8, delegate() { popupController.GoToShop("booststore.POWER_UP."); }, delegate{});
				}
			}
			break;
		}
	}

	/// <summary>
	/// Buy-popup confirm for DOUBLE_FATAL: debits the checked 5 gold and adds 2 uses to the stored
	/// amount.
	/// </summary>
	private void BuyDoubleFatal(){
		Unibiller.DebitBalance("GoldCoins", 5);
		Global.AddBoostAmount (BoostEnum.DOUBLE_FATAL, 2);
		UpdateBoostAmount ();
	}

	/// <summary>
	/// Same pattern: 8 gold for 2 double experience uses.
	/// </summary>
	private void BuyDoubleExp(){
		Unibiller.DebitBalance("GoldCoins", 8);
		Global.AddBoostAmount (BoostEnum.DOUBLE_EXPERIENCE, 2);
		UpdateBoostAmount ();
	}
	
	/// <summary>
	/// Same pattern: 6 gold for 2 fire rate uses.
	/// </summary>
	private void BuyFireRateUp(){
		Unibiller.DebitBalance("GoldCoins", 6);
		Global.AddBoostAmount (BoostEnum.FIRE_RATE_UP, 2);
		UpdateBoostAmount ();
	}
	
	/// <summary>
	/// Same pattern: 8 gold for 2 power up uses.
	/// </summary>
	private void BuyPowerUp(){
		Unibiller.DebitBalance("GoldCoins", 8);
		Global.AddBoostAmount (BoostEnum.POWER_UP, 2);
		UpdateBoostAmount ();
	}
	
	/// <summary>
	/// Same pattern: 10 gold for 2 double cash uses.
	/// </summary>
	private void BuyDoubleCash(){
		Unibiller.DebitBalance("GoldCoins", 10);
		Global.AddBoostAmount (BoostEnum.DOUBLE_CASH, 2);
		UpdateBoostAmount ();
	}
	
	/// <summary>
	/// One-time purchase: sets the stored cloud amount to 1 rather than adding, then Clear rebuilds
	/// the rows, because Init's skip checks read these amounts.
	/// </summary>
	private void BuyArmorPiercingBullet(){
		Unibiller.DebitBalance("GoldCoins", 500);
		Global.SetBoostAmountICloude(BoostEnum.ARMOR_PIERCING_BULLET,1);
		Clear();
		UpdateBoostAmount ();
	}
	/// <summary>
	/// 300 gold, same steps as the armor piercing purchase.
	/// </summary>
	private void BuyNoReload(){
		Unibiller.DebitBalance("GoldCoins", 300);
		Global.SetBoostAmountICloude(BoostEnum.NO_RELOAD,1);
		Clear();
		UpdateBoostAmount ();
	}
	/// <summary>
	/// 1000 gold, same steps as the armor piercing purchase.
	/// </summary>
	private void BuyInfiBullets(){
		Unibiller.DebitBalance("GoldCoins", 1000);
		Global.SetBoostAmountICloude(BoostEnum.INFINITE_BULLETS,1);
		Clear();
		UpdateBoostAmount ();
	}
}
