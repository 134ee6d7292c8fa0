using UnityEngine;

/// <summary>
/// Shows the Unibill balance of one currency in a text mesh, named by the enum value's name.
/// </summary>
public class WriteCurrency : MonoBehaviour
{

    public CurrencyEnum currency;
    public TextMesh currencytext;

	// Use this for initialization
	void Start () {

        // Refreshes after purchases, and the label is also refreshed every frame in Update. The
        // subscription is removed in OnDestroy.
        Unibiller.onPurchaseComplete  += UpdateCurrency;

        // Passing null is allowed because the item argument is never read.
        UpdateCurrency(null);
		
	}

    void OnDestroy()
    {
        Unibiller.onPurchaseComplete -= UpdateCurrency;
    }
	
	// Update is called once per frame
	void Update () {
        if (currencytext != null)
        {
            currencytext.text = Unibiller.GetCurrencyBalance(currency.ToString()).ToString();
        }
	}

    public void UpdateCurrency(PurchasableItem purchasableItem)
    {
        if (currencytext != null)
        {
            currencytext.text = Unibiller.GetCurrencyBalance(currency.ToString()).ToString();
        }
    }
}
