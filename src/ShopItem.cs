/*
 * A single entry in the scrolling shop list that forwards mouse press, drag and release to its
 * ShopItemController, and passes its ID on release so the controller can buy that entry.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopItem : MonoBehaviour {
    public ShopItemController shopItemController;
    public int ID;
    public SpriteRenderer ShopItemPlaceHolderFirst;
    public SpriteRenderer ShopItemPlaceHolderSecond;
    
    public TextMesh ShopItemAmountFirst;
    public TextMesh ShopItemAmountSecond;
    
    public GameObject FirstGameObject;
    public GameObject SecondGameObject;
    public TextMesh Cost;

    public GameObject ColorBg;
    
    
    
    
    float time;
    

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Init()
	{
	}
	
	void OnMouseDown()
	{
	    // While Clicker.touchLock is set, the item ignores all three mouse events, so the list
	    // neither scrolls nor buys.
	    if (Clicker.touchLock) 
	        return;
	    shopItemController.OnTouchDown1();
	}
	void OnMouseDrag()
	{
	    if (Clicker.touchLock) 
	        return;
	    shopItemController.OnTouchDrag1();
	}
	void OnMouseUp()
	{
	    if (Clicker.touchLock) 
	        return;
	    shopItemController.OnTouchUp1(ID);
	}
	
	public void Buy()
	{
	}
}
