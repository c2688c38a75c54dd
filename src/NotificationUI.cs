/*
 * Runs a single shared modal popup. Other scripts call the AddNotification variants to show a
 * message with one OK button, with OK and Cancel, or with no buttons, and Reward shows a reward
 * panel instead of the popup. Each show path hides the input overlay, plays the open animation
 * only if no popup is up, and sets inNotification. Closing fades and flattens the popup over 0.25
 * s and deactivates it afterwards. The overlay and isEnableUI also serve the menus as a global
 * input lock through DisableUI.
 */
using UnityEngine;

public class NotificationUI : MonoBehaviour {
	public delegate void CallbackNotification ();
	/// <summary>
	/// Only one callback is held at a time. A later AddNotification with a callback replaces it, and
	/// one without drops it.
	/// </summary>
	public event CallbackNotification callback;
	
	static NotificationUI _instance;
	
	public GameObject notification;
	public UILabel noti_title;
	public UIButton okButtonMiddle, cancelButton, okButton;
	public GameObject overlay;
	public GameObject popup;
	public GameObject reward;
	
	public Transform camera;
	
	/// <summary>
	/// Stays true from a show call until Disable runs, so a popup that is already open changes its
	/// text without replaying the open animation.
	/// </summary>
	private bool inNotification;
	public bool isEnableUI = true;
	/// <summary>
	/// While true, CloseNotification does nothing; only CloseReward clears it.
	/// </summary>
	private bool isReward;
	
	public static NotificationUI instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<NotificationUI>();
			}
			
			return _instance;
		}
	}

	
	private void StartAnim () {
		if (!inNotification) {
			// A closed reward's pending Disable would hide this new popup.
			CancelInvoke("Disable");
			// The popup grows from zero height to full size in 0.25 s while the panel fades from
			// 0.1 to 1 alpha.
			popup.transform.localScale = new Vector3(1, 0, 1);		
			TweenScale.Begin(popup, 0.25f, Vector3.one);
			gameObject.GetComponent<UIPanel>().alpha = 0.1f;
			TweenAlpha.Begin(gameObject, 0.25f, 1);
		}
	}
	
	private void EndAnim () {
		TweenAlpha.Begin(gameObject, 0.25f, 0);
		TweenScale.Begin(popup, 0.25f, new Vector3(1, 0, 1));
	}

	/// <summary>
	/// Activates the reward panel and hides the button popup.
	/// </summary>
	private void WaitforRewardDisplay()
	{
		if (SceneManager.debugMode) 
			Debug.Log("WaitforRewardDisplay");
		isReward = true;
		DisableUI (false);
		reward.SetActive(true);
		StartAnim ();
		notification.SetActive(true);
		popup.SetActive(false);
		
		inNotification = true;

	}

	/// <summary>
	/// Inside the game, where InGameUI exists, the reward appears after 1 s; otherwise it appears
	/// at once.
	/// </summary>
	public void Reward () {
		if(InGameUI.instance != null){
			Invoke("WaitforRewardDisplay", 1);
		}else{
			WaitforRewardDisplay();
		}
	}

	public void CloseReward () {
		if (isReward) {
			DisableUI (false);
			EndAnim();
			inNotification = false;
			// Waits 2 s before deactivating, longer than the 0.25 s close tween; then the game is
			// paused if InGameUI exists.
			Invoke ("Disable", 2);
			isReward = false;
			reward.SetActive(false);

			if(InGameUI.instance != null){
				InGameUI.instance.PauseReal();
			}
		}

	}
	
	
	/// <summary>
	/// Unlike AddNotification, leaves any stored callback in place.
	/// </summary>
	public void AddNotificationWithoutButton(string text){
		DisableUI (false);
		StartAnim ();
		notification.SetActive(true);
		popup.SetActive(true);
		reward.SetActive(false);
		noti_title.text = text;
		okButtonMiddle.gameObject.SetActive(false);
		okButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive (false);
		inNotification = true;
	}
	public void AddNotification (string text) {
		DisableUI (false);
		StartAnim ();
		notification.SetActive(true);
		popup.SetActive(true);
		reward.SetActive(false);
		noti_title.text = text;
		okButtonMiddle.gameObject.SetActive(true);
		okButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive (false);
		callback = null;
		inNotification = true;
	}
	
	
	public void AddNotification (string text, CallbackNotification func) {
		DisableUI (false);
		StartAnim ();
		notification.SetActive(true);
		popup.SetActive(true);
		reward.SetActive(false);
		noti_title.text = text;
		okButtonMiddle.gameObject.SetActive(true);
		okButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive (false);
		callback = func;
		inNotification = true;
	}
	
	/// <summary>
	/// Shows OK and Cancel instead of the middle OK; the callback runs only through OkAction.
	/// </summary>
	public void AddNotificationWithOptions (string text, CallbackNotification func) {
		DisableUI (false);
		StartAnim ();
		notification.SetActive(true);
		reward.SetActive(false);
		popup.SetActive(true);
		noti_title.text = text;
		okButtonMiddle.gameObject.SetActive(false);
		okButton.gameObject.SetActive(true);
		cancelButton.gameObject.SetActive (true);
		callback = func;
		inNotification = true;
	}
	
	public void CloseNotification () {
		if (isReward)
			return;
		
		DisableUI (false);
		EndAnim();
		// The 0.25 s delay matches EndAnim's tween length.
		Invoke ("Disable", 0.25f);
	}
	
	private void Disable () {
		notification.SetActive(false);
		inNotification = false;
	}
	
	
	/// <summary>
	/// The popup starts closing before the callback runs, and the callback is cleared afterwards so
	/// it fires once.
	/// </summary>
	public void OkAction () {
		CloseNotification();
		if (callback != null) {
			callback();
			callback = null;
		}
	}
	
	/// <summary>
	/// true shows the overlay and marks input disabled. Either way the panel alpha is reset to 1.
	/// </summary>
	public void DisableUI (bool flag) {
		isEnableUI = !flag;
		overlay.SetActive(flag);
		gameObject.GetComponent<UIPanel>().alpha = 1;
	}
	
	public void SoundButton () {
		Audio.instance.PlaySound(Audio.instance.click);
	}
}
