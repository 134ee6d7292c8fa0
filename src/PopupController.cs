/*
 * Drives the game's modal popups: purchase confirmations and their not-enough-coins variants, info
 * messages, level-up rewards, suggestions, an exit toggle and the app rater. Each Show method
 * fills in the popup's text or sprites and stores the caller's callbacks in Button1Action and
 * Button2Action, or in SuggestionPopupAction. Most Show methods also install a Global.BackAction
 * that closes the popup. Button1 and Button2 close the buy and info popups, clear
 * Global.BackAction and then run the stored callback. Other classes reach it through the static
 * instance set in Awake, and the rated flag is kept in PlayerPrefs so it survives restarts.
 */
using UnityEngine;
using MIVEFEN.Ads;

public class PopupController : MonoBehaviour {
    public MenuController menuController;
    public System.Action Button1Action;
    public System.Action Button2Action;

    public GameObject BuyItemGoldPopup;
    public TextMesh BuyItemGoldPopupAmount;
    public TextMesh BuyItemGoldPopupDesc;

    public GameObject InfoPupup;
    public TextMesh InfoPopupDesc;

    public GameObject BuyItemNormalPopup;
    public TextMesh BuyItemNormalPopupAmount;
    public TextMesh BuyItemNormalPopupDesc;

    /// <summary>
    /// The affordable purchase popups set this to true and every not-enough-coins variant sets it
    /// to false; since it is static, the last popup shown decides its value for every reader.
    /// </summary>
    public static bool PlayCoins=true;
    public LevelUP levelUP;
    public AudioSource LevelUpSound;

    public GameObject SuggestionPopup;
    public SpriteRenderer SuggestionPopupPlaceHolder;
    public System.Action SuggestionPopupAction;

    public GameObject ExitPopup;
    public GameObject AppRater;

    /// <summary>
    /// Held per instance and never saved, so the app rater can appear again in a later session
    /// unless RateGame has been set.
    /// </summary>
    bool ShowAppRaterInThisSesion=false;

    public static PopupController instance;

    void Awake()
    {
         // The last PopupController to awake becomes the shared instance and replaces any earlier
         // one.
         instance = this;
    }

    public bool RateGame
    {
        get {
            // PlayerPrefs has no bool type, so the flag is stored as an int: 1 reads as true, any
            // other stored value reads as false, and a missing key defaults to 0.
            if (PlayerPrefs.GetInt("RateGame",0)==1) {
                return true;
            }
            return false;
        }
        set{

            if (value) {
                PlayerPrefs.SetInt("RateGame",1);
            }
            else{
                  PlayerPrefs.SetInt("RateGame",0);
            }

            // Saves at once instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }
    }

    public bool WillShowAppRater()
    {
        // True only while neither condition holds; after ShowAppRater has run once this session,
        // or once RateGame is true, it returns false.
        if (!ShowAppRaterInThisSesion && !RateGame) {
            return true;
        }
        else{
            return false;
        }
    }

    public void ShowAppRater()
    {
        AppRater.SetActive(true);
        // Replaces any earlier back handler, so pressing back now only hides the rater.
        Global.BackAction = () => {
            AppRater.SetActive(false);
        };
        ShowAppRaterInThisSesion = true;
    }

    public void ShowBuyItemGoldPopup(int Amount, System.Action b1, System.Action b2)
    {
        PlayCoins = true;
        // Fixed prompt; the overload below takes the text from the caller. The amount colour is
        // reset to white because the not-enough variants turn the same TextMesh red.
        BuyItemGoldPopupDesc.text = "Do you want to buy this item? \n It cost:";
        BuyItemGoldPopupAmount.text = Amount.ToString();
        BuyItemGoldPopupAmount.color = new Color(1, 1, 1);
        // Overwrites the callbacks of any earlier popup, so only the latest pair can run.
        Button1Action = b1;
        Button2Action = b2;
        BuyItemGoldPopup.SetActive(true);
        Global.BackAction = () => {
            BuyItemGoldPopup.SetActive(false);
        };
    }

    public void ShowBuyItemGoldPopup(int Amount, System.Action b1, System.Action b2, string desc)
    {
        PlayCoins = true;
        BuyItemGoldPopupDesc.text = desc;
        BuyItemGoldPopupAmount.text = Amount.ToString();
        BuyItemGoldPopupAmount.color = new Color(1, 1, 1);
        Button1Action = b1;
        Button2Action = b2;
        BuyItemGoldPopup.SetActive(true);
        Global.BackAction = () => {
            BuyItemGoldPopup.SetActive(false);
        };

    }

    public void ShowBuyItemNormalPopup(int Amount, System.Action b1, System.Action b2, string desc)
    {
        PlayCoins = true;
        BuyItemNormalPopupDesc.text = desc;
        BuyItemNormalPopupAmount.text = Amount.ToString();
        BuyItemNormalPopupAmount.color = new Color(1, 1, 1);
        Button1Action = b1;
        Button2Action = b2;
        BuyItemNormalPopup.SetActive(true);
        Global.BackAction = () => {
            BuyItemNormalPopup.SetActive(false);
        };
    }

    public void ShowBuyItemNoEnoughtGoldPopup(int Amount, System.Action b1, System.Action b2)
    {
        // Reuses BuyItemGoldPopup with a red amount and sets BankItemsController.BankFocus to 1,
        // where the normal-coin variant below uses 6.
        PlayCoins = false;
        BankItemsController.BankFocus = 1;
        BuyItemGoldPopupDesc.text = "You don't have enough gold!";
        BuyItemGoldPopupAmount.text = Amount.ToString();
        BuyItemGoldPopupAmount.color = new Color(176 / 255f, 25 / 255f, 10 / 255f);
        Button1Action = b1;
        Button2Action = b2;
        BuyItemGoldPopup.SetActive(true);
        Global.BackAction = () => {
            BuyItemGoldPopup.SetActive(false);
        };
    }

    public void ShowBuyItemNoEnoughtGoldPopup(int Amount, System.Action b1, System.Action b2, string desc)
    {
        PlayCoins = false;
        BankItemsController.BankFocus = 1;
        BuyItemGoldPopupDesc.text = desc;
        BuyItemGoldPopupAmount.text = Amount.ToString();
        BuyItemGoldPopupAmount.color = new Color(176 / 255f, 25 / 255f, 10 / 255f);
        Button1Action = b1;
        Button2Action = b2;
        BuyItemGoldPopup.SetActive(true);
        Global.BackAction = () => {
            BuyItemGoldPopup.SetActive(false);
        };
    }

    public void ShowBuyItemNoEnoughtNormalPopup(int Amount, System.Action b1, System.Action b2, string desc)
    {
        PlayCoins = false;
        BankItemsController.BankFocus = 6;
        BuyItemNormalPopupDesc.text = desc;
        BuyItemNormalPopupAmount.text = Amount.ToString();
        BuyItemNormalPopupAmount.color = new Color(176 / 255f, 25 / 255f, 10 / 255f);
        Button1Action = b1;
        Button2Action = b2;
        BuyItemNormalPopup.SetActive(true);
        Global.BackAction = () => {
            BuyItemNormalPopup.SetActive(false);
        };
    }

    public void ShowInfoPopup(string desc, System.Action b1)
    {
        InfoPopupDesc.text = desc;
        Button1Action = b1;
        InfoPupup.SetActive(true);
        // Uses += instead of assigning, so a back handler that is already installed stays and runs
        // as well. The null check skips the hide when InfoPupup has been destroyed by then.
        Global.BackAction += () => {
            if (InfoPupup != null) {
                InfoPupup.SetActive(false);
            }            
        };
    }
    /// <summary>
    /// Leaves Global.BackAction untouched, so back does not close this popup; Button1 or Button2
    /// hide it.
    /// </summary>
    public void ShowInfoPopupNoBack(string desc, System.Action b1)
    {
        InfoPopupDesc.text = desc;
        Button1Action = b1;
        InfoPupup.SetActive(true);
    }

    public void ShowExitPopup()
    {
        // Works as a toggle: a second call hides the popup again.
        if (!ExitPopup.activeSelf) {
            ExitPopup.SetActive(true);
        }
        else{
             ExitPopup.SetActive(false);       
        }
    }


    public void ShowLevelUp(int SilverCoins, int GoldCons, Sprite Boost, Sprite FirstSprite, Sprite SecondSprite, System.Action ChcekIt)
    {
        if (LevelUpSound != null) {
            LevelUpSound.Play();
        }
        
        levelUP.gameObject.SetActive(true);       
        // Each reward is shown as "x" plus the count, so 150 silver becomes "x150".
        levelUP.SilverReward.text = "x"+SilverCoins.ToString();
        levelUP.GoldReward.text = "x"+GoldCons.ToString();
        levelUP.ChcekItButton = ChcekIt;
        if (Boost !=null) {
            levelUP.BoostRewardObj.SetActive(true);
            // The boost count shown is always the fixed text x3, whatever boost is passed. A null
            // Boost hides the whole boost row.
            levelUP.BoostAmount.text="x3";
            levelUP.BoostSptiteplaceHolder.sprite = Boost;
        }
        else{
            levelUP.BoostRewardObj.SetActive(false);
        }
        // Each unlock slot appears only when its sprite is non-null, so callers pass null to hide
        // it.
        if (FirstSprite != null) {
            levelUP.UnlockItems.SetActive(true);
            levelUP.FirstItemUnlockedSprite.sprite=FirstSprite;
        }
        else{
             levelUP.UnlockItems.SetActive(false);
        }
        if (SecondSprite != null) {
            levelUP.SecondUnlockItems.SetActive(true);
            levelUP.SecondItemUnlockedSprite.sprite=SecondSprite;
        }
        else{
             levelUP.SecondUnlockItems.SetActive(false);
        }


        // Closes the panel and clears itself, so a second back press does nothing here.
        Global.BackAction=()=> {
                levelUP.gameObject.SetActive(false);
            Global.BackAction=null;
        };
    }

    public void ShowSuggestionPopup(Sprite sprite, System.Action action)
    {
        SuggestionPopup.SetActive(true);
        SuggestionPopupAction = action;
        SuggestionPopupPlaceHolder.sprite = sprite;
        Global.BackAction = () => {
            SuggestionPopup.SetActive(false);
            Global.BackAction = null;
        };

    }

    public void CloseSuggestionPopup()
    {
        SuggestionPopup.SetActive(false);
    }

    public void CheckItSuggestionPopup()
    {
        // Runs the stored action before hiding. The action is not cleared and stays until the next
        // ShowSuggestionPopup.
        if (SuggestionPopupAction!=null) {
            SuggestionPopupAction();
        }
        SuggestionPopup.SetActive(false);
    }

    public void Button1()
    {
        // When the game is not paused, adds half a second to Clicker.lockTime. Quick repeated
        // presses add up, so two presses add 1 second.
        if (Time.timeScale != 0) {
            Clicker.lockTime+=0.5f;
        }
        // Hides first, so the callback runs with the buy and info popups already closed and
        // Global.BackAction cleared. The action is then set to null, so a second press does
        // nothing.
        HidePopup();
        if (Button1Action != null)
        {
            Button1Action();
        }
        Button1Action = null;
    }
    /// <summary>
    /// Like Button1, but the popup stays open and the action is kept, so it can fire again.
    /// </summary>
    public void Button1NoHide()
    {
        if (Time.timeScale != 0) {
            Clicker.lockTime+=0.5f;
        }
        if (Button1Action != null)
        {
            Button1Action();
        }
    }

    public void Button2()
    {
        if (Time.timeScale != 0) {
            Clicker.lockTime+=0.5f;
        }
        HidePopup();
        if (Button2Action != null)
        {
            Button2Action();
        }
        Button2Action = null;
    }

    /// <summary>
    /// Closes only the two buy popups and the info popup; the level-up, suggestion, exit and rater
    /// panels stay as they are.
    /// </summary>
    void HidePopup()
    {
        Global.BackAction = null;
        BuyItemNormalPopup.SetActive(false);
        BuyItemGoldPopup.SetActive(false);
        InfoPupup.SetActive(false);
    }

    /// <summary>
    /// The default empty message is passed on unchanged to menuController.ShowShopBank.
    /// </summary>
    public void GoToShop(string msg="")
    {
        menuController.ShowShopBank(msg);
    }


}
