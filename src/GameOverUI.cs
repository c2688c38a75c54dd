/*
 * Runs the game-over screen: it fills the score and best-score labels, slides the panels and
 * buttons in, and plays a bar that turns the run's score into extra hearts. InitGameOver fills the
 * labels and saves the high score. It then schedules FadeInAnim and, one second after the given
 * delay, PlayScoreBarAnimation, which sets newlives, percent and addpercent. Update uses those
 * values frame by frame, flying one heart into targetHeart for each life earned. Input stays off
 * through InGameUI until both the button animation (playAnimButton) and the heart flight
 * (playAnimHeart) are over. Replay plays the panels back out and deactivates the object two
 * seconds later.
 */
using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;
using PathologicalGames;


public class GameOverUI : MonoBehaviour {
	
	public UILabel score;
	public UILabel heartNum;
	public UILabel bestscore;
	public UILabel bestscoreBest;
	public UILabel lives;
	
	public UILabel endScore;
	public UILabel middleScore;
	
	public UI2DSprite overlayBar;
	
	public GameObject ratingDialog;
	public GameObject topBG;
	public GameObject botBG;
	public GameObject replayBtn;
	public GameObject shareBtn;
	public GameObject leaderboardBtn;
	
	public GameObject flyHeart;
	public GameObject hackBG;
	public Transform targetHeart;
	/// <summary>
	/// World position the flying heart starts from; each new heart is reset here before it flies.
	/// </summary>
	private Vector3 oldHeartPos;
	
	/// <summary>
	/// Resting local positions saved in Awake, so FadeInAnim can put the panels back after
	/// FadeOutAnim has moved them away.
	/// </summary>
	public Vector3 topBGPos;
	public Vector3 botBGPos;
	
	public GameObject gameoverText;
	public GameObject highscoreText;
    public UIWidget overlayForRating;
	public ParticleSystem[] particles;
	
	/// <summary>
	/// Fill the bar is moving toward. It is 1 while whole lives remain to be shown, and the
	/// leftover fraction on the last one.
	/// </summary>
	public float percent;
	public float addpercent;
	
	private bool playAnimHeart;
	private bool playAnimButton;
	/// <summary>
	/// Lives still to play on the bar; -1 means the bar is idle. PlayScoreBarAnimation sets it and
	/// Update counts it down.
	/// </summary>
	private int newlives = -1;

    public float themeMusicDelayContinue = 0.2f;
	
	public GameObject cameraParticle;
	
	void Awake(){
		topBGPos = topBG.transform.localPosition;
		botBGPos = botBG.transform.localPosition;

		// The middle label uses integer division, so a scoreToLife of 1001 shows 500.
		middleScore.text 	= ((int)GameData.instance.scoreToLife / 2).ToString();
		endScore.text 		= GameData.instance.scoreToLife.ToString();
		// Fraction of the way to the next life, e.g. 250 of 1000 gives 0.25, which is shown at
		// once without animating.
		percent				= GameData.instance.GetCurrentScoreToLife() * 1.0f/(int)GameData.instance.scoreToLife;
		overlayBar.fillAmount = percent;
		
		oldHeartPos = flyHeart.transform.position;
	}
	
	/// <summary>
	/// Plays the score bar while newlives is 0 or more. Each time the bar reaches its target, one
	/// pending life is used up, once the heart already flying has landed. While more remain, the bar
	/// refills from 0 to 1. On the last life it fills to addpercent, the leftover fraction.
	/// </summary>
	void Update () {
		if(newlives >=0){
			InGameUI.instance.DisableUI();
			// Using the remaining gap as the divisor makes the lerp step about Time.deltaTime per
			// frame, so the bar moves at roughly one full bar per second. For example, a gap of
			// 0.5 and a frame of 0.02 give t = 0.04 and a step of 0.02. A gap of 0 gives an
			// infinite t, which Mathf.Lerp clamps to 1.
			float speed = Mathf.Abs(percent - overlayBar.fillAmount);
			overlayBar.fillAmount = Mathf.Lerp(overlayBar.fillAmount,percent,Time.deltaTime/speed);
			
			// A snap threshold of 0.03 ends the lerp, which would otherwise only approach the
			// target. A heart still in flight is not sent back to its start.
			if(!playAnimHeart && Mathf.Abs(overlayBar.fillAmount - percent) < 0.03f){
				overlayBar.fillAmount = percent;
				// Trace for newlives = 2: the bar fills to 1 and drops to 1, so it refills and
				// heart one flies. It fills again and drops to 0, so it fills to the leftover and
				// heart two flies. It then drops to -1 and the sequence ends.
				newlives--;
				if(newlives>0){
					percent = 1.0f;
					overlayBar.fillAmount = 0f;
					playAnimHeart = true;
					flyHeart.transform.position = oldHeartPos;
					flyHeart.SetActive(true);
				}else if(newlives == 0){
					percent = addpercent;
					addpercent = 0f;
					overlayBar.fillAmount = 0f;
					playAnimHeart = true;
					flyHeart.transform.position = oldHeartPos;
					flyHeart.SetActive(true);
				}else if(newlives == -1 && addpercent == 0){
					EndAnimationFlyHeart();
				}
			}			
		}
		
		if(playAnimHeart){
			// Same distance-as-divisor trick as the bar, so the heart travels about one world unit
			// per second.
			float speed = (flyHeart.transform.position - targetHeart.position).magnitude;
			flyHeart.transform.position = Vector3.Lerp(flyHeart.transform.position,targetHeart.position,Time.deltaTime/speed);
			if(sameVector(flyHeart.transform.position,targetHeart.position)){
				flyHeart.SetActive(false);
				playAnimHeart = false;
				GameData.instance.IncreaseHearts(1);
				lives.text 	= PlayerData.currentHearts.ToString();
				
				Audio.instance.PlaySound(Audio.instance.gameover_FullHeart);
				// On the last heart newlives is still 0 here, so the bar check in the next frame
				// ends the sequence instead.
				if (newlives < 0)
				{
					EndAnimationFlyHeart();
				}
			}
		}
	}
	
	private bool sameVector(Vector3 a, Vector3 b){
		return (a-b).magnitude <0.01f;
	}
	
	private void DisableGO(){
		InGameUI.instance.EnableUI();
		gameObject.SetActive(false);
	}
	
	private void FadeOutAnim(){
		PlayAnimationButtonReverse();

		// The panels leave only after a 0.5 s delay, which gives the reversed button animations
		// time to play first.
		iTween.MoveTo(topBG,iTween.Hash(			
			"position" ,new Vector3(0,2000,0),
			"time" ,0.5f ,"easetype",iTween.EaseType.easeInCubic,
			"isLocal" ,true,
			"delay", 0.5f
			));
		iTween.MoveTo(botBG,iTween.Hash(			
			"position" ,new Vector3(0,-2000,0),
			"time" ,0.5f ,"easetype",iTween.EaseType.easeInCubic,
			"isLocal" ,true,
			"delay", 0.5f
			));
		iTween.ScaleTo(replayBtn, iTween.Hash(				
			"scale", Vector3.zero,
			"time" ,0.5f ,"easetype",iTween.EaseType.easeInCubic,
			"isLocal" ,true,
			"delay", 0f
			));
		// Two seconds covers the 0.5 s delay plus the 0.5 s slide before DisableGO gives input
		// back and deactivates the screen.
		Invoke("DisableGO",2f);
		cameraParticle.SetActive(false);
	}

	private void FadeInAnim(float delay){
		// Set at once so EndAnimationFlyHeart cannot re-enable input before the buttons finish.
		// EndAnimationButton clears it.
		playAnimButton = true;
		// MoveFrom and ScaleFrom animate toward the current transform, so the resting positions
		// and scale must be restored first. Otherwise, after a FadeOutAnim, the panels would
		// animate toward ±2000 and the replay button toward zero.
		topBG.transform.localPosition = topBGPos;
		botBG.transform.localPosition = botBGPos;
		replayBtn.transform.localScale = Vector3.one;
		iTween.MoveFrom(topBG,iTween.Hash(			
			"position" ,new Vector3(0,2000,0),
			"time" ,0.5f ,"easetype",iTween.EaseType.easeOutCubic,
			"isLocal" ,true,
			"delay", delay
			));
		iTween.MoveFrom(botBG,iTween.Hash(			
			"position" ,new Vector3(0,-2000,0),
			"time" ,0.5f ,"easetype",iTween.EaseType.easeOutCubic,
			"isLocal" ,true,
			"delay", delay
			));
		iTween.ScaleFrom(replayBtn, iTween.Hash(				
			"scale", Vector3.zero,
			"time" ,0.5f ,"easetype",iTween.EaseType.easeOutCubic,
			"isLocal" ,true,
			"delay", delay+0.5f
			));
		// Timeline: panels slide at delay, the replay button grows at delay + 0.5, and the share
		// and leaderboard buttons play at delay + 1.
		Invoke("PlayAnimationButton",delay + 1.0f);
	}
	
	public void InitGameOver(float delay){
		hackBG.SetActive(false);
		gameObject.GetComponent<UIPanel>().alpha = 1;
		InGameUI.instance.DisableUI();
		// The score is compared with the stored best before SaveHighScore runs below; the
		// best-score labels are read only after it.
		gameoverText.SetActive(	GameData.instance.GetScore() <= PlayerData.highscoreAllTime);
		highscoreText.SetActive(	GameData.instance.GetScore() >	PlayerData.highscoreAllTime);
		
		cameraParticle.SetActive(GameData.instance.GetScore() > PlayerData.highscoreAllTime);

		if(GameData.instance.GetScore() > PlayerData.highscoreAllTime){
			for(int i = 0;i < particles.Length; i++){
				// Raises the celebration particles to sorting order 2.
				particles[i].GetComponent<Renderer>().sortingOrder =2;
			}
			
			Audio.instance.PlaySound(Audio.instance.gameover_NewHighscore);
		}
		
		GameData.instance.SaveHighScore();
		
		score.text = GameData.instance.GetScore().ToString();
		bestscore.text = PlayerData.highscoreAllTime.ToString();
		
		bestscoreBest.text = PlayerData.highscoreAllTime.ToString();
		heartNum.text = PlayerData.currentHearts.ToString();
		
		FadeInAnim(delay);
		Invoke("PlayScoreBarAnimation",delay+1.0f);
		
		

        RatingDecider.gameOver();

		if (RatingDecider.shouldShow ()) {
			Invoke ("showRatingDialog", 0.5f);
		} else {
			print ("XXXX - do not show rating but show an ad, if user has not purchased no ad package");
			
			// time_since_last_ad holds the Unix time in seconds of the last ad check that passed.
			// With a 300 s wait, a stored 1000 and a current 1400, 1000 < 1100 holds, so the
			// timestamp is refreshed and an ad is shown. The timestamp is refreshed even when the
			// user has bought ad removal.
			System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
			if( (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("time_since_last_ad")) < (cur_time - RewardAd.instance.secondsToWaitBetweenAds)  ){
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("time_since_last_ad", cur_time);
				
				if(!GameData.instance.hasUserPurchasedAds()){
                    RewardAd.instance.ShowAd();
				}
			}
		}
		
	}

	private void showRatingDialog(){
		print ("XXXX - showing rating dialog");
		ratingDialog.SetActive (true);
	}

	public void UpdateBestScore(){
		bestscore.text = PlayerData.highscoreAllTime.ToString();
		bestscoreBest.text = PlayerData.highscoreAllTime.ToString();
	}


	private void checkForRate(){
		if (SceneManager.debugMode)
				Debug.Log ("checkForRate");

			// When CountdownRate returns true, overlayForRating is raised to depth 100 for one
			// second, then dropped to -1.
			if (GameData.instance.CountdownRate ()) {
				if (overlayForRating != null)
						overlayForRating.depth = 100;
				Invoke ("checkForRate_HideOverlay", 1.0f);
			}
	}
	private void checkForRate_HideOverlay(){
		if (overlayForRating != null)
						overlayForRating.depth = -1;
	}
	
	private void PlayScoreBarAnimation(){
		// CalculateScore gives the whole lives earned. When it is above 0, the leftover fraction
		// is kept in addpercent for the last fill and the bar first aims at a full 1.
		newlives = GameData.instance.CalculateScore();
		percent				= GameData.instance.GetCurrentScoreToLife() * 1.0f/(int)GameData.instance.scoreToLife;
		if(newlives > 0){
			addpercent = percent;
			percent = 1.0f;
		}else{
			addpercent = 0f;
		}	
	}
	
	private void EndAnimationFlyHeart(){
		// Input comes back only when the heart flight and the button animation have both ended;
		// whichever ends last re-enables it.
		if(!playAnimButton && !playAnimHeart){
			InGameUI.instance.EnableUI();
		}
	}
	
	public void EndAnimationButton(){
		playAnimButton = false;
		if(!playAnimHeart){
			InGameUI.instance.EnableUI();
		}
	}
	
	private void PlayAnimationButton(){
		hackBG.SetActive(true);
		shareBtn.GetComponent<Animation>().enabled = true;
		shareBtn.GetComponent<Animation>()["shareBtnGameover"].speed = 1f;
		shareBtn.GetComponent<Animation>().Play("shareBtnGameover");
		
		leaderboardBtn.GetComponent<Animation>().enabled = true;
		leaderboardBtn.GetComponent<Animation>()["leaderboardBtnGameover"].speed = 1f;
		leaderboardBtn.GetComponent<Animation>().Play("leaderboardBtnGameover");
		
		// One second is the time allowed for the two button clips before input may be re-enabled.
		Invoke("EndAnimationButton",1.0f);
	}
	
	private void PlayAnimationButtonReverse(){
		hackBG.SetActive(false);
		shareBtn.GetComponent<Animation>().enabled = true;
		shareBtn.GetComponent<Animation>()["shareBtnGameover"].speed = -1f;
		// With speed -1 and time set to the clip length, each clip plays from its end back to its
		// start.
		shareBtn.GetComponent<Animation>()["shareBtnGameover"].time = shareBtn.GetComponent<Animation>()["shareBtnGameover"].length;
		shareBtn.GetComponent<Animation>().Play("shareBtnGameover");
		
		leaderboardBtn.GetComponent<Animation>().enabled = true;
		leaderboardBtn.GetComponent<Animation>()["leaderboardBtnGameover"].speed = -1f;
		leaderboardBtn.GetComponent<Animation>()["leaderboardBtnGameover"].time = leaderboardBtn.GetComponent<Animation>()["leaderboardBtnGameover"].length;
		leaderboardBtn.GetComponent<Animation>().Play("leaderboardBtnGameover");
	}
	
	public void LoadMenu(){
		Audio.instance.PlaySound(Audio.instance.menu_backButton);
		
		SceneManager.instance.LoadMainMenu();
	}
	
	/// <summary>
	/// Resets the road and starts the game music with the get-ready sound one second later. Replay
	/// then starts the run and removes this screen.
	/// </summary>
	public void PreReplay(){
		Audio.instance.PlaySound(Audio.instance.ingame_retryButton);
        Common.stateMusicBG = Common.StateMusic.Game;
        Audio.instance.PlayTheme(themeMusicDelayContinue);
        Audio.instance.PlaySoundDelay(Audio.instance.inGame_GetReady, 1);
		RoadManager.instance.reset();
	}
	
	public void Replay(){
		RoadManager.instance.startGame();
		InGameUI.instance.LoadIngame();
		InGameUI.instance.DisableUI();
		
		// InGameUI stays disabled until DisableGO runs two seconds later.
		FadeOutAnim();
	}
	
	public void Share(){
		// Turns notification-level input off before the share call; it is turned back on by
		// InGameUI.EnableUI, which makes the same NotificationUI call.
		DisableUI();
		EventManager.fbShare(0);
		MMS_API.instance.Share(GameData.instance.GetScore());
		// ShareDelay brings the UI back.
		Invoke("ShareDelay", 1f);
	}



	
	private void ShareDelay(){
		InGameUI.instance.EnableUI();
		shareBtn.GetComponent<UISprite>().enabled = true;
		if (SceneManager.debugMode)
			Debug.Log("Starting share:..");
	}
	
	private void DisableUI(){
		NotificationUI.instance.DisableUI(true);
	}
	
	private void EnableUI(){
		NotificationUI.instance.DisableUI(false);
	}
	
	public void Leaderboard(){
		DisableUI ();
		// Input comes back after 0.5 s whether or not the leaderboard has opened.
		Invoke ("EnableUI",0.5f);

		leaderboardBtn.GetComponent<UISprite>().enabled = true;
		EventManager.showLeaderboards();
		GameService.instance.showLeaderboards();
	}
	private void CallbackUpdateHeartData(){
		heartNum.text = PlayerData.currentHearts.ToString();
	}
}
