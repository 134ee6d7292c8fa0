/*
 * Builds a vertical, touch-scrollable list of shop entries and sells consumables for gold. Start
 * creates one ShopItem per ShopItemObject, and each item feeds its mouse events back into
 * OnTouchDown1, OnTouchDrag1 and OnTouchUp1. Those handlers and Update share actualPosition, the
 * scroll offset in item slots, and kick, a per-frame velocity that decays after a flick. When
 * motion ends, SetAtNearest eases the list onto a whole slot. A short tap calls Buy with the
 * item's index, which confirms through popupController before debiting gold and adding grenades or
 * medkits to Global.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopItemController : MonoBehaviour {
    
    public static ShopItemController instance;
    
    
    public GameObject ShopItemPrefab;
    public PopupController popupController;

    public UpperBarcontroller upperBarcontroller;
    
    float kick;
    /// <summary>
    /// Scroll offset in item slots: item i sits at local y = 160 - 120 * (actualPosition + i), so 0
    /// puts item 0 at y 160 and -1 moves every item up 120 units.
    /// </summary>
    float actualPosition;
    /// <summary>
    /// Last pointer height as -viewportY * 5, so a drag across the full screen height moves the
    /// list five slots.
    /// </summary>
    float startPosition;
    float time;
    bool onTouch;
    
    public int ID;
    
    ShopItem[] ShopItems;
    
    public ShopItemObject[] shopItemObjects;

    public TextMesh MedkitAmount;
    public TextMesh GranadeAmount;

    public AudioSource ClickSound;

	// Use this for initialization
	void Start ()
    {
        instance = this;
        Init();
        UpdateAmount();
    }

    public void UpdateAmount()
    {
        MedkitAmount.text = "x" + (Global.Medkit).ToString();
        GranadeAmount.text = "x" + (Global.Grenade).ToString();
        upperBarcontroller.UpdateStats();
    }
	
	// Update is called once per frame
	void Update () {
	
	    // Coasting: each frame kick is added and then shrinks by a twentieth, and passing 0.4
	    // slots beyond either end stops it and snaps back.
	    if (Mathf.Abs(kick) > 0.02f)
	    {
	        actualPosition += kick;
	        
	        if (actualPosition > 0.4f)
	        {
	            kick = 0;
	            StartCoroutine(SetAtNearest());
	        }
	        
	        // The lower bound -(N - 4) lets the last item reach slot 3; with 8 items at -4, item 7
	        // sits at y = 160 - 120 * 3 = -200, where item 3 rests at offset 0.
	        if (actualPosition < -(ShopItems.Length - 4) - 0.4f)
	        {
	            kick = 0;
	            StartCoroutine(SetAtNearest());
	        }
	        
	        kick -= kick / 20;
	        for (int i = 0; i < ShopItems.Length; i++)
	        {
	            ShopItems[i].gameObject.transform.localPosition = new Vector3(135,160 - 120 * (actualPosition + i),-1);
	        }
	    }
	    else
	    {
	        // Once a flick slows below 0.02 and the finger is up, the list snaps to a slot.
	        if (kick != 0 && !onTouch)
	        {
	            kick = 0;
	            StartCoroutine(SetAtNearest());
	        }
	    }
	}
	
	void Init()
	{
	    ShopItems = new ShopItem[shopItemObjects.Length];
	    for (int i = 0; i < shopItemObjects.Length; i++)
	    {
	        Vector3 place = new Vector3(135 ,160 - i * 120,-1);
	        GameObject item = (GameObject) Instantiate(ShopItemPrefab,place,this.gameObject.transform.rotation);
	        item.transform.parent = this.gameObject.transform;
	        item.transform.localPosition = place;
	        ShopItems[i] = item.GetComponent<ShopItem>();
	        ShopItems[i].shopItemController = this;
	        // The index doubles as the purchase ID handed to Buy, so the order of shopItemObjects
	        // must match the cases in Buy.
	        ShopItems[i].ID = i;
	        
	        // The label shows the Cost from the inspector entry, while Buy debits its own fixed
	        // amounts, so both must be kept in step.
	        ShopItems[i].Cost.text = shopItemObjects[i].Cost.ToString();
	        ShopItems[i].ShopItemPlaceHolderFirst.sprite = shopItemObjects[i].FirstSprite;
	        ShopItems[i].ShopItemAmountFirst.text = "x" + shopItemObjects[i].FirstAmount.ToString();
	        
	        if (shopItemObjects[i].BgColored)
	        {
	            ShopItems[i].ColorBg.SetActive(true);
	        }
	        
	        if (shopItemObjects[i].SecondSprite != null)
	        {
	            ShopItems[i].ShopItemPlaceHolderSecond.sprite = shopItemObjects[i].SecondSprite;
	            ShopItems[i].ShopItemAmountSecond.text = "x" + shopItemObjects[i].SecondAmount.ToString();
	        }
	        else
	        {
	            // Entries without a second sprite hide their second slot; ColorBg is only ever
	            // switched on here.
	            ShopItems[i].SecondGameObject.SetActive(false);
	        }
	    }
	}
	
	public void OnTouchDown1()
	{
	    // SetAtNearest is started from its enumerator, so only StopAllCoroutines stops a running snap.
	    StopAllCoroutines();
	    time = Time.time;
	    onTouch = true;
	    startPosition = -Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5;
	}
	public void OnTouchDrag1()
	{
	    // Subtracts 5 * (newY - oldY): a drag from viewport y 0.3 to 0.5 lowers actualPosition by
	    // 1.0 and lifts every item 120 units.
	    actualPosition -= startPosition + Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5;
	    if (actualPosition > 0.4f)
	    {
	        actualPosition = 0.4f;
	    }
	    else if (actualPosition < -(ShopItems.Length - 4) - 0.4f)
	    {
	        actualPosition = -(ShopItems.Length - 4) - 0.4f;
	    }
	    startPosition = -Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5;
	    for (int i = 0; i < ShopItems.Length; i++)
	    {
	        ShopItems[i].gameObject.transform.localPosition = new Vector3(135,160 - 120 * (actualPosition + i),-1);
	    }
	}
	public void OnTouchUp1(int id)
	{
	    // Only presses shorter than 0.4 seconds become a flick, with kick set from the movement
	    // since the last drag sample.
	    if (Time.time - time < 0.4f)
	    {
	        kick = -(startPosition + Camera.main.ScreenToViewportPoint(Input.mousePosition).y * 5);
	    }
	    // A press under 0.3 seconds that barely moved counts as a tap and buys the touched item.
	    if (Time.time - time < 0.3f && Mathf.Abs(kick) < 0.0801f)
	    {
	        Buy(id);
	    }
	    if (Mathf.Abs(kick) < 0.01f)
	    {
	        kick = 0;
	        StartCoroutine(SetAtNearest());
	    }
	    onTouch = false;
	}

    public IEnumerator SetAtNearest()
    {
        // The target is the nearest whole slot inside [-(N - 4), 0]; from 0.3 the steps go 0.22,
        // 0.14, 0.06 and -0.02, and then the value rounds to 0.
        if (actualPosition - Mathf.RoundToInt(Mathf.Clamp(actualPosition, -(ShopItems.Length-4), 0)) > 0.05f)
        {
            actualPosition -= 0.08f;
            yield return null;
            // Each step waits a frame and then starts a fresh SetAtNearest, so one coroutine per
            // step moves the items and then ends.
            StartCoroutine(SetAtNearest());
        }
        else if (actualPosition - Mathf.RoundToInt(Mathf.Clamp(actualPosition, -(ShopItems.Length-4), 0)) < -0.05f)
        {
            actualPosition += 0.08f;
            yield return null;
            StartCoroutine(SetAtNearest());
        }
        else
        {
            kick = 0;
            actualPosition = Mathf.RoundToInt(actualPosition);
        }
        for (int i = 0; i < ShopItems.Length; i++)
        {
            ShopItems[i].gameObject.transform.localPosition = new Vector3(135,160 - 120 * (actualPosition + i),-1);
        }
    }
    
    public void Buy(int id)
    {
    	ClickSound.Play();
        switch (id)
        {
            case 0: //1 G 10M
                // The balance is checked before the popup, but the debit and the grenade or medkit
                // grant happen only in the accept callback, and declining does nothing.
                if (Unibiller.GetCurrencyBalance("GoldCoins") >= 50)
			    {
			        popupController.ShowBuyItemGoldPopup(50,(()=>
			        {
			            Unibiller.DebitBalance("GoldCoins", 50);
			            Global.Grenade += 10;
			            Global.Medkit += 10;

			            UpdateAmount();
			        }), (()=>{}));
				}
				else
				{
					// Without enough gold, the player is offered the shop instead, and GoToShop
					// receives a tag string for each item.
					popupController.ShowBuyItemNoEnoughtGoldPopup(50,(()=>
			        {
					    popupController.GoToShop("itemsstore.GrnMdkIM10.");
					}), (()=>{}));
				}
            break;
            case 1: //1 IM3
                if (Unibiller.GetCurrencyBalance("GoldCoins") >= 17)
			    {
			        popupController.ShowBuyItemGoldPopup(17,(()=>
			        {
			            Unibiller.DebitBalance("GoldCoins", 17);
			            Global.Grenade += 3;
			            Global.Medkit += 3;

			            UpdateAmount();
			        }), (()=>{}));
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(17,(()=>
			        {
					    popupController.GoToShop("itemsstore.GrnMdkIM3.");
					}), (()=>{}));
				}
            break;
            case 2: //2 G 10M
                if (Unibiller.GetCurrencyBalance("GoldCoins") >= 33)
			    {
			        popupController.ShowBuyItemGoldPopup(33,(()=>
			        {
			            Unibiller.DebitBalance("GoldCoins", 33);
			            Global.Grenade += 10;

			            UpdateAmount();
			        }), (()=>{}));
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(33,(()=>
			        {
					    popupController.GoToShop("itemsstore.Grnd.InM10.");
					}), (()=>{}));
				}
            break;
            case 3: //3 M 10M
                if (Unibiller.GetCurrencyBalance("GoldCoins") >= 24)
			    {
			        popupController.ShowBuyItemGoldPopup(24,(()=>
			        {
			            Unibiller.DebitBalance("GoldCoins", 24);
			            Global.Medkit += 10;

			            UpdateAmount();
			        }), (()=>{}));
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(24,(()=>
			        {
					    popupController.GoToShop("itemsstore.Mdkt.InM10.");
					}), (()=>{}));
				}
            break;
            case 4: //2 G 3M
                if (Unibiller.GetCurrencyBalance("GoldCoins") >= 11)
			    {
			        popupController.ShowBuyItemGoldPopup(11,(()=>
			        {
			            Unibiller.DebitBalance("GoldCoins", 11);
			            Global.Grenade += 3;

			            UpdateAmount();
			        }), (()=>{}));
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(11,(()=>
			        {
					    popupController.GoToShop("itemsstore.Grnd.InM3.");
					}), (()=>{}));
				}
            break;
            case 5: //3 M 3M
                if (Unibiller.GetCurrencyBalance("GoldCoins") >= 8)
			    {
			        popupController.ShowBuyItemGoldPopup(8,(()=>
			        {
			            Unibiller.DebitBalance("GoldCoins", 8);
			            Global.Medkit += 3;

			            UpdateAmount();
			        }), (()=>{}));
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(8,(()=>
			        {
					    popupController.GoToShop("itemsstore.Mdkt.InM3.");
					}), (()=>{}));
				}
            break;
            case 6: //2 G 1M
                if (Unibiller.GetCurrencyBalance("GoldCoins") >= 4)
			    {
			        popupController.ShowBuyItemGoldPopup(4,(()=>
			        {
			            Unibiller.DebitBalance("GoldCoins", 4);
			            Global.Grenade += 1;

			            UpdateAmount();
			        }), (()=>{}));
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(4,(()=>
			        {
					    popupController.GoToShop("itemsstore.Grnd.InM1.");
					}), (()=>{}));
				}
            break;
            case 7: //3 M 1M
                if (Unibiller.GetCurrencyBalance("GoldCoins") >= 3)
			    {
			        popupController.ShowBuyItemGoldPopup(3, (()=>
			        {
			            // CurrencyEnum.GoldCoins.ToString() yields the member name, the same key
			            // the other cases spell out.
			            Unibiller.DebitBalance(CurrencyEnum.GoldCoins.ToString(), 3);
			            Global.Medkit += 1;

			            UpdateAmount();
			        }), (()=>{}));
				}
				else
				{
					popupController.ShowBuyItemNoEnoughtGoldPopup(3,(()=>
			        {
					    popupController.GoToShop("itemsstore.Mdkt.InM1.");
					}), (()=>{}));
				}
            break;
        }
        
        // Refreshes the upper bar for every ID, including IDs outside 0 to 7 that match no case;
        // accepted purchases also refresh through UpdateAmount.
        upperBarcontroller.UpdateStats();
    }
    
}

/// <summary>
/// Inspector-editable description of one list entry; a null SecondSprite leaves the entry with a
/// single slot.
/// </summary>
[System.Serializable]
public class ShopItemObject
{
    public Sprite FirstSprite;
    public Sprite SecondSprite;
    public int FirstAmount;
    public int SecondAmount;
    public int Cost;
    public bool BgColored;
}
