/*
 * Switches the game scene between its start, tutorial, in-game, pause, game-over and store panels,
 * and passes score, heart and score-pop effects to the HUD. Each Load method turns on its own
 * panel, turns others off and, for pause and game over, sets Common.stateMusicBG before
 * Audio.PlayTheme. On start it hides everything and then calls LoadStart 0.1 s later. The other
 * menus reach it through the lazily found singleton. Input blocking goes through
 * NotificationUI.DisableUI. Pausing is split into PauseLogic, which runs when the app goes to the
 * background, and PauseReal, which runs when it comes back.
 */
using UnityEngine;
using PathologicalGames;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;

public class InGameUI : MonoBehaviour {
	static InGameUI _instance=null;
	
	public PauseMenuUI PauseMenu;
	public StartMenuUI StartMenu;

	public GameObject IngameMenu;
	
	public GameOverUI GameoverMenu;
	public StoreMenuUI StoreMenu;
	
	public GameObject overlay;
	
	public GameObject tutorial;
	
	public PauseUI pauseGameUI;
	
	public UILabel score;
	public UILabel heart;
	
	public GameObject scoreObj;
	public GameObject livesObj;
	
	public GameObject prefabFly;
	
	public Camera cameraUI;
	
	public BoxCollider pauseBtn;

	public GameObject[] scorePlus;

	private string scoreString;

	[Tooltip("Background will be turn on after loading other elements")]
	public Camera backgroundCamera;

	/// <summary>
	/// Looks the component up once with FindObjectOfType and caches it; this returns null if the
	/// scene has no InGameUI.
	/// </summary>
	public static InGameUI instance {
		get {
			if (_instance==null)
				_instance= FindObjectOfType(typeof(InGameUI)) as InGameUI;
			return _instance;
		}
	}
	
	void Start () {
		NotificationUI.instance.CloseNotification();
		resetUI ();
		
		TransitionScene.instance.TransitionOut(() => { }, 1f);
		Invoke("LoadStart",0.1f);
	}
	
	private Vector3 positionStore;
	private void resetUI(){
		NotificationUI.instance.CloseNotification();
		// Saves the store's position so EndStoreAnim can return it there after LoadPauseFromStore
		// slides it away.
		positionStore = StoreMenu.transform.position;
		StartMenu.gameObject.SetActive(false);
		GameoverMenu.gameObject.SetActive(false);
		IngameMenu.SetActive(false);
		PauseMenu.gameObject.SetActive(false);
		pauseGameUI.gameObject.SetActive(false);
		StoreMenu.gameObject.SetActive(false);
	}
	
	public void LoadStart(){
		NotificationUI.instance.CloseNotification();
		if(RoadManager.tutorialModeFirstStart || RoadManager.tutorialModeHelpScreen ){
			LoadTutorial();

		}else{
			// The tutorial is hidden after 0.3 s, which also clears tutorialModeFirstStart.
			Invoke("DisableTutorial", 0.3f);
			StartMenu.gameObject.SetActive(true);
			GameoverMenu.gameObject.SetActive(false);
			IngameMenu.SetActive(false);
			PauseMenu.gameObject.SetActive(false);
			pauseGameUI.gameObject.SetActive(false);
			StoreMenu.gameObject.SetActive(false);
			

			StartMenu.SetUpStart();
			overlay.SetActive(true);

			UpdateScore ();
			UpdateHearts ();
		}
		if (backgroundCamera != null) {
			backgroundCamera.enabled = true;
		}


	}
	
	public void LoadAgain(){
		NotificationUI.instance.CloseNotification();
		Common.stateMusicBG = Common.StateMusic.None;
		Audio.instance.PlayTheme(0);
		
		StartMenu.gameObject.SetActive(true);
		// The start menu is turned on but left invisible at alpha 0, while the in-game HUD shows
		// and the pause button stays off.
		StartMenu.gameObject.GetComponent<UIPanel>().alpha = 0;
		GameoverMenu.gameObject.SetActive(false);
		pauseGameUI.gameObject.SetActive(false);
		IngameMenu.SetActive(true);
		
		pauseBtn.enabled = false;
		
		StoreMenu.gameObject.SetActive(false);

		
		StartMenu.SetUpAgain();
		overlay.SetActive(true);

		UpdateScore ();
		UpdateHearts ();
	}
	
	public void LoadPauseFromBought(){
		LoadPause(false);
	}
	public void LoadPauseFromStore(){
		// LoadPause deactivates the store, so the store must be turned back on after it to play
		// its fade and slide to x = 1200. EndStoreAnim then hides it and restores its saved
		// position.
		LoadPause(true);
		
		StoreMenu.gameObject.SetActive(true);
		StoreMenu.gameObject.GetComponent<UIPanel>().alpha = 1;
		TweenAlpha.Begin(StoreMenu.gameObject,0.5f,0);	
		

		
		iTween.MoveTo(StoreMenu.gameObject,iTween.Hash(			
			"position" ,new Vector3(1200,0,0),
			"isLocal" 	,true,
			"time" 			,0.5f,
			"oncomplete" 	,"EndStoreAnim",
			"oncompletetarget" ,gameObject));
			

	}
	public void LoadPause(bool isAnim){
		Common.stateMusicBG = Common.StateMusic.Continue;
		Audio.instance.PlayTheme(0);
		
		PauseMenu.gameObject.SetActive(true);
		PauseMenu.InitPauseMenu (isAnim);
		GameoverMenu.gameObject.SetActive(false);
		IngameMenu.SetActive(true);
		StartMenu.gameObject.SetActive(false);
		pauseGameUI.gameObject.SetActive(false);
		overlay.SetActive(true);

		pauseBtn.enabled = false;
		
		StoreMenu.gameObject.SetActive(false);
	}
	
	public void LoadGameoverMenu(){
		Common.stateMusicBG = Common.StateMusic.Gameover;
		Audio.instance.PlayTheme(0);
		
		GameoverMenu.gameObject.SetActive(true);
		// The one-second delay postpones the game-over panels and schedules the score bar for one
		// second after that.
		GameoverMenu.InitGameOver(1.0f);
		IngameMenu.SetActive(false);
		StartMenu.gameObject.SetActive(false);
		pauseGameUI.gameObject.SetActive(false);
		StoreMenu.gameObject.SetActive(false);
	}
	
	public void LoadIngame(){
		NotificationUI.instance.CloseNotification();
		PauseMenu.gameObject.SetActive(false);
		overlay.SetActive(false);
		StartMenu.gameObject.SetActive(false);
		IngameMenu.SetActive(true);
		StoreMenu.gameObject.SetActive(false);
			
		pauseBtn.enabled = true;
		
		IngameMenu.GetComponent<UIPanel>().alpha = 0;
		TweenAlpha.Begin(IngameMenu,0.5f,1);
		UpdateScore();
		UpdateHearts();
	}
	
	public void LoadTutorial(){
		tutorial.SetActive(true);
		NotificationUI.instance.CloseNotification();
		overlay.SetActive(false);
	}

	public void UnTutorial(){
		NotificationUI.instance.CloseNotification ();
		playButtonSound ();
		tutorial.SetActive(false);
		overlay.SetActive(false);

		if (RoadManager.tutorialModeHelpScreen) {
			RoadManager.tutorialModeHelpScreen = false;
			ReturnToMainMenu();
		}else{
			// The flag is cleared before LoadStart so that LoadStart takes its normal start-menu
			// path instead of reopening the tutorial.
			RoadManager.tutorialModeFirstStart = false;
			LoadStart();
			EnableStartMenu();		
		}
		
	}
	
	private void DisableTutorial(){
		tutorial.SetActive(false);
		RoadManager.tutorialModeFirstStart = false;
	}


	
	private void EndStoreAnim(){
		StoreMenu.gameObject.SetActive(false);
		StoreMenu.gameObject.transform.position = positionStore;
	}
	
	public void LoadStore(){
		PauseMenu.gameObject.SetActive(false);
		overlay.SetActive(false);
		StartMenu.gameObject.SetActive(false);
		IngameMenu.SetActive(true);
		StoreMenu.gameObject.SetActive(true);
		
		StoreMenu.GetComponent<UIPanel>().alpha = 0;
		TweenAlpha.Begin(StoreMenu.gameObject,0.5f,1);
		
		// MoveFrom slides the store in from local x = 1200 to where it rests.
		iTween.MoveFrom(StoreMenu.gameObject,iTween.Hash(			
			"position" ,new Vector3(1200,0,0),
			"isLocal" 	,true,
			"time" 			,0.5f
			));
		
		StoreMenu.init();
	}
	
	public void GiveUpPause(){
		PauseMenu.Giveup();
	}
	
	public void PreBack(){
		Audio.instance.PlaySound(Audio.instance.menu_backButton);
	}
	
	public void ReturnToMainMenu(){
		Common.stateMusicBG = Common.StateMusic.Menu;
		RoadManager.instance.exit();
		
		EnableUI();
		SceneManager.instance.LoadMainMenu ();
	}
	
	public void PauseReal(){
		// _pauseLogic lets the pause screen appear after a background pause even when
		// RoadManager.running does not hold. It is cleared once used, so the screen opens only
		// once.
		if(RoadManager.running || _pauseLogic){
			pauseBtn.enabled = false;
			pauseGameUI.PauseGame();
			_pauseLogic = false;
		}
	}
	public void PauseLogic(){
		if(RoadManager.running){
			// Only a running game is paused and marked, so resuming from a menu shows no pause
			// screen.
			_pauseLogic = true;
			RoadManager.instance.pause();
		}
	}
	
	public void UnPauseReal(){
		if(RoadManager.running){
			pauseBtn.enabled = true;
			NotificationUI.instance.CloseNotification();
		}
	}

	private void OnApplicationPause(bool pause){
		if (pause) {
			if(!RoadManager.tutorialModeFirstStart && !RoadManager.tutorialModeHelpScreen)
				PauseLogic ();
		}else{
			if(!RoadManager.tutorialModeFirstStart && !RoadManager.tutorialModeHelpScreen)
				PauseReal ();
		}
	}
	
	public void UpdateHighscore(){
		GameoverMenu.UpdateBestScore();
	}
	
	public float getSliderVal() {
		// Adds a fixed offset of 0.02, so a slider at 0.5 returns 0.52.
		return StartMenu.slider.value + 0.02f;
	}
	
	public void EnableStartMenu(){
		StartMenu.EnableBtn();
	}
	
	public void UpdateScore(){
		scoreString = GameData.instance.GetScore().ToString();
		score.text = scoreString;
	}
	
	public void UpdateHearts(){
		// Shows the run's continues count from RoadManager rather than the player's stored hearts.
		heart.text = RoadManager.instance.continues.ToString();
	}
	
	private bool _pauseLogic;
	
	public void DisableUI(){
		if (SceneManager.debugMode)
			Debug.Log("DisableUI");
		NotificationUI.instance.DisableUI(true);
	}
	
	public void EnableUI(){
		if (SceneManager.debugMode)
			Debug.Log("EnableUI");
		NotificationUI.instance.DisableUI(false);
	}
	
	public void EffectScoreCollecting(Vector3 pos, float pointScore){
		
		// The world point is taken to screen space with the main camera, then back into the UI
		// camera's world, so the pooled "FlyScore" effect spawns over the collected item and flies
		// to the score label.
		Vector3 orPoint = Camera.main.WorldToScreenPoint(pos);
		Vector3 tempPoint = cameraUI.ScreenToWorldPoint(orPoint);	
		Transform fly = PoolManager.Pools["FlyScore"].Spawn(prefabFly.transform,tempPoint,Quaternion.identity );
		fly.GetComponent<FlyEffect>().SetupAnimation(tempPoint,score.transform.position,pointScore);
	}

	public void PlusScoreEffect(float score) {
		// Two labels alternate so quick gains can overlap. If the first is still animating, the
		// second is restarted with the new value.
		if(scorePlus[0].GetComponent<Animation>().isPlaying) {
			scorePlus[1].GetComponent<Animation>().Play();
			scorePlus[1].GetComponent<UILabel>().text = "+" + score;
		} else {
			scorePlus[0].GetComponent<Animation>().Play();
			scorePlus[0].GetComponent<UILabel>().text = "+" + score;	
		}	
	}
	
	public void smallButtonSound(){
		Audio.instance.PlaySound(Audio.instance.menu_smallButton);
	}
	public void playButtonSound(){
		Audio.instance.PlaySound(Audio.instance.click);
	}
}
