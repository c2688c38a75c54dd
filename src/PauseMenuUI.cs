/*
 * Runs the continue screen shown after a crash: a five-second countdown drains the liquid bar and
 * the continue button's alpha, and calls Giveup when it runs out. Continue spends a heart to
 * resume through InGameUI and RoadManager, or opens the store when none are left. Watching an ad
 * or inviting friends stops the countdown, and ContinueCountdown restarts it. While the first-time
 * continue tutorial is showing, the countdown does not run.
 */
using UnityEngine;
using PathologicalGames;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;

public class PauseMenuUI : MonoBehaviour {

	private bool startCountDown;
	public UILabel currentHearts;
	public UILabel buyLbl;
	public GameObject watchAds;
	public GameObject watchAdsBtn;

	public BoxCollider continueButton;
	public UIPanel continueButtonPanel;
	public UILabel minusHeart;
	public UI2DSprite liquid;
	
	private float countTimer;
	private float maxTime = 5;

	public GameObject tutorialForContinue;
	
	private void heartsText(){
		currentHearts.text = RoadManager.instance.continues.ToString();
	}
	public void InitPauseMenu(bool animatePauseMenu){
		// With no hearts the first-time tutorial is skipped by clearing its flag, so the countdown
		// starts at once.
		if ((GameData.instance.isAvailableHearts() == false) && TutorialManager.isFirstTimeContinue) {
			TutorialManager.isFirstTimeContinue = false;
		}
		if (animatePauseMenu)
			PlayStartAnim ();


		heartsText ();
		startCountDown = !TutorialManager.isFirstTimeContinue;			
		tutorialForContinue.SetActive(TutorialManager.isFirstTimeContinue);
		watchAds.SetActive(!TutorialManager.isFirstTimeContinue);	
		
		countTimer = maxTime;

		continueButtonPanel.alpha= 1.0f;
		
		minusHeart.gameObject.SetActive(false);
		continueButton.gameObject.SetActive(true);
		continueButton.enabled = true;
		watchAdsBtn.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void Update(){
		if(startCountDown){
			countTimer -= Time.deltaTime;
			// Bar and button fade together: 2.5 s into the 5 s count, both are at 0.5.
			liquid.fillAmount = countTimer/maxTime;
			continueButtonPanel.alpha= liquid.fillAmount ;
			if(countTimer <0 ){
				countTimer = maxTime;
				startCountDown = false;
				Giveup();
			}
		}
	}
	
	public void ContinueCountdown(){
		startCountDown = !TutorialManager.isFirstTimeContinue;
	}
	
	public void Continue(){
		startCountDown = false;
		if(GameData.instance.isAvailableHearts()){
			continueTheGame();
		}else{
			Audio.instance.PlaySound(Audio.instance.click);
			InGameUI.instance.LoadStore();	
		}
		// Cleared on every press, so the continue tutorial is not shown again.
		TutorialManager.isFirstTimeContinue = false;
	}
	
	private void continueTheGame(){
		GameData.instance.UseHeart(GameData.instance.GetNoOfContinue());
		
		InGameUI.instance.LoadAgain();
		RoadManager.instance.continueGame();
		currentHearts.text = GameData.instance.GetNoOfContinue().ToString();
		continueButton.gameObject.SetActive(false);
		minusHeart.gameObject.SetActive(true);
		minusHeart.text = "-1";
		// Continues drop by one here, and heartsText near the end replaces the label set above
		// with that count.
		RoadManager.instance.continues--;
		PlayEndAnim(1f);
		Audio.instance.PlaySound(Audio.instance.ingame_continueButton);
		// Input is blocked during the one-second fade. Disable, run by PlayEndAnim, unblocks it.
		NotificationUI.instance.DisableUI(true);
		heartsText();
		InGameUI.instance.UpdateHearts();
	}
	
	public void Giveup(){
		startCountDown = false;
		PlayEndAnim(0.5f);
		InGameUI.instance.LoadGameoverMenu();
	}
	
	public void WatchAds(){
		Audio.instance.PlaySound(Audio.instance.ingame_watchads);
		startCountDown = false;
		MMS_API.instance.isInContinueMenu = true;
		RewardAd.instance.ShowRewardedAd();
	}

	
	private void CallbackUpdateHeartData(){
		heartsText();
	}
	
	private void PlayStartAnim(){
		gameObject.GetComponent<UIPanel>().alpha = 0;
		TweenAlpha.Begin(gameObject,0.5f,1);
	}
	
	private void PlayEndAnim(float delay){
		TweenAlpha.Begin(gameObject,delay, 0);
		// Colliders go off at once so the buttons cannot be pressed again during the fade.
		continueButton.enabled = false;
		watchAdsBtn.GetComponent<BoxCollider>().enabled = false;
		Invoke("Disable",delay);
	}
	
	private void Disable(){
		NotificationUI.instance.DisableUI(false);
		gameObject.SetActive(false);
	}
	// INVITE FRIEND PART

	public void inviteFriends() {
		// The timer is refilled to the full five seconds before pausing, so a later
		// ContinueCountdown starts a fresh count.
		countTimer = maxTime;
		startCountDown = false;
		Audio.instance.PlaySound(Audio.instance.click);
		MMS_API.instance.isInContinueMenu = true;
		MMS_API.instance.InviteFriends();
	}
	public void facebookInviteFailed(string n) {
		ContinueCountdown();
	}	
	public void facebookInvitesSucceeded(int hearts) {
		// The countdown resumes once the thank-you is closed. Zero hearts leaves it paused.
		if(hearts > 0) {
			GameData.instance.IncreaseHearts(hearts);
			NotificationUI.instance.AddNotification(MessageCustom.instance.THANK_YOU_FOR_SHARING_I_ADDED_HEARTS +" "+ hearts,ContinueCountdown);
			heartsText();
		}
	}
}
