/*
 * Runs the store panel. On Start it sets the no-ads button from the stored purchase state and
 * hides restore. MainMenuUI.OpenStore calls OnPlayAnimation to refresh the heart count and animate
 * the panel in. The buy, watch and invite buttons forward to MMS_API or RewardAd. Results come
 * back through BoughtAds, BoughtHearts, ShownAds and facebookInvitesSucceeded, which add hearts
 * through GameData and refresh the label.
 */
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
	
	/// <summary>
	/// Shows the hearts count, then the buy buttons pop in from zero scale 0.2 s apart and home slides
	/// in from one screen width to the right, as the settings' toggles do.
	/// </summary>
	public void OnPlayAnimation () {
		init();
		GameObject[] buttons = { buyHearts10, buyHearts25, buyHearts100, noAds, watch, invite };
		for (int i = 0; i < buttons.Length; i++) {
			// Delays are 0.2 s per index: buyHearts10 starts at 0.2 s and invite at 1.2 s.
			iTween.ScaleFrom(buttons[i], iTween.Hash("scale", Vector3.zero, "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "delay", 0.2f * (i + 1)));
		}
		iTween.MoveFrom(home, iTween.Hash("position", new Vector3(ScreenResolution.instance.screenWidth, home.transform.localPosition.y, 0), "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "delay", 0.2f));
	}
	
	public void init() {
		heartNo.text = PlayerData.currentHearts.ToString();
	}
	
	public void CallbackUpdateHeartData () {
		heartNo.text = PlayerData.currentHearts.ToString();
	}
	
	public void CheckIAP () {
		if (GameData.instance.hasUserPurchasedAds()) {
			BoughtAds();
		} else {
			UnBoughtAds();
		}
	}
	
	
	public void BuyNoAds() {
		MMS_API.instance.BuyNoAds();
	}
	public void BuyHeart10() {
		MMS_API.instance.BuyHearts(10);
	}
	public void BuyHeart25() {
		MMS_API.instance.BuyHearts(25);
	}
	public void BuyHeart100() {
		MMS_API.instance.BuyHearts(100);
	}
	public void WatchFreeVideo() {
		MMS_API.instance.isInContinueMenu = false;
		RewardAd.instance.ShowRewardedAd();
	}
	
	public void UpdatePrices(Hashtable prices) {
		
	}
	
	
	/// <summary>
	/// An empty argument keeps that label's current text, so prices can be filled in piecemeal.
	/// Arguments must not be null, since Equals is called on each one.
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
		MMS_API.instance.isInContinueMenu = false;
		MMS_API.instance.InviteFriends();
	}
	
	//Delegates
	public void facebookInvitesFailed (string message) {
	}
	/// <summary>
	/// A count of zero or less changes no hearts and shows no message.
	/// </summary>
	public void facebookInvitesSucceeded (int hearts) {
		if (hearts > 0) {
			GameData.instance.IncreaseHearts(hearts);
			NotificationUI.instance.AddNotification(MessageCustom.instance.THANK_YOU_FOR_SHARING_I_ADDED_HEARTS+" "+hearts);
			heartNo.text = PlayerData.currentHearts.ToString();
		}
	}
	
	/// <summary>
	/// Disabling the collider stops further taps; UnBoughtAds reverses all three changes.
	/// </summary>
	public void BoughtAds () {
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
	
	/// <summary>
	/// Each rewarded ad adds 2 hearts.
	/// </summary>
	public void ShownAds () {
		GameData.instance.IncreaseHearts(2);
		heartNo.text = PlayerData.currentHearts.ToString();
	}

}
