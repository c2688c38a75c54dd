using UnityEngine;
using System.Collections;

public class StoreMenuUI : MonoBehaviour {
	
	static StoreMenuUI _instance;
	public GameObject buyHearts10, buyHearts25, buyHearts100, noAds, watch, invite, home;
	public UILabel priceHearts10, priceHearts25, priceHearts100, priceAds;
	
	public GameObject restoreBtn;
	
	public UI2DSprite buyBtn;
	public UILabel buyBtnText;
	
	public UILabel heartNo;
	
	/// <summary>
	/// Found lazily on first use and cached. It stays null if no StoreMenuUI is in the scene.
	/// </summary>
	public static StoreMenuUI instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<StoreMenuUI>();
			}
			
			return _instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		CheckIAP();
		restoreBtn.SetActive(false);
		
	}
	
	void enableGOTOPlayAnimation () {
	}
	
	public void OnPlayAnimation () {
	}
	
	public void init() {
		heartNo.text = PlayerData.currentHearts.ToString();
	}
	
	public void CallbackUpdateHeartData () {
		heartNo.text = PlayerData.currentHearts.ToString();
	}
	
	public void CheckIAP () {
	}
	
	
	public void BuyNoAds() {
	}
	public void BuyHeart10() {
	}
	public void BuyHeart25() {
	}
	public void BuyHeart100() {
	}
	public void WatchFreeVideo() {
	}
	
	public void UpdatePrices(Hashtable prices) {
		
	}
	
	
	/// <summary>
	/// An empty string leaves that price label as it was. Pass string.Empty rather than null, since
	/// Equals on null throws.
	/// </summary>
	public void UpdatePrice (string pAds, string pHearts10, string pHearts25, string pHearts100) {
		
		if (!pAds.Equals(string.Empty)) {
			priceAds.text = pAds;
		}
		if (!pHearts10.Equals(string.Empty)) {
			priceHearts10.text = pHearts10;
		}
		if (!pHearts25.Equals(string.Empty)) {
			priceHearts25.text = pHearts25;
		}
		if (!pHearts100.Equals(string.Empty)) {
			priceHearts100.text = pHearts100;
		}
	}
	
	public void InviteFriends () {
	}
	
	//Delegates
	public void facebookInvitesFailed (string message) {
	}
	public void facebookInvitesSucceeded (int hearts) {
		// Zero or negative counts grant nothing and show no notification.
		if (hearts > 0) {
			GameData.instance.IncreaseHearts(hearts);
			NotificationUI.instance.AddNotification(MessageCustom.instance.THANK_YOU_FOR_SHARING_I_ADDED_HEARTS+" "+hearts);
			// Refreshed after IncreaseHearts so the label shows the new total.
			heartNo.text = PlayerData.currentHearts.ToString();
		}
	}
	
	public void BoughtAds () {
		// The collider is turned off so the button can't be tapped again. UnBoughtAds restores it.
		buyBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
		buyBtn.color = Color.gray;
		buyBtnText.text = "Purchased";
	}
	
	public void UnBoughtAds() {
		buyBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
		buyBtn.color = Color.white;
		buyBtnText.text = "Unlock";
	}
	
	public void BoughtHearts (int hearts) {
		GameData.instance.IncreaseHearts(hearts);
		
		heartNo.text = PlayerData.currentHearts.ToString();
	}
	
	public void ShownAds () {
		// Each completed ad grants 2 hearts.
		GameData.instance.IncreaseHearts(2);
		heartNo.text = PlayerData.currentHearts.ToString();
	}

}
