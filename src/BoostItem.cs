/*
 * A boost shop row that forwards touches, with its boost, to boostItemController unless
 * Clicker.touchLock is set. Init, run after Infinite is assigned, shows Amount for limited boosts
 * and Desc, InfiniteIco and ColorBg for unlimited ones.
 */
using UnityEngine;

public class BoostItem : MonoBehaviour {
	public BoostItemController boostItemController;
	public SpriteRenderer BoostPlaceHolder;
	public bool Infinite;
	public TextMesh Name;
	public TextMesh Desc;
	public TextMesh Cost;
	public BoostEnum boost;
	public GameObject InfiniteIco;
	public TextMesh Amount;
	private float time;
	public GameObject ColorBg;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init(){
		Amount.gameObject.SetActive (!Infinite);
		Desc.gameObject.SetActive (Infinite);
		InfiniteIco.SetActive (Infinite);
		ColorBg.SetActive (Infinite);
	}
	
	
	void OnMouseDown(){
		if(!Clicker.touchLock){
			boostItemController.OnTouchDown1();
		}
	}
	
	void OnMouseDrag(){
		if(!Clicker.touchLock){
			boostItemController.OnTouchDrag1();
		}
	}
	
	void OnMouseUp(){
		if(!Clicker.touchLock){
			boostItemController.OnTouchUp1(boost);
		}
	}

	public void Buy(){
		boostItemController.Buy(boost);
	}
	
}
