/*
 * Runs the main menu scene. On Start it blocks input, plays the menu theme and slides the menu
 * buttons and the single-mode object in, then swaps the right-most panel for the side menu once
 * the scene transition calls back. Single mode and help both load the main game. Settings and
 * store slide the camera one screen width across to show their panel. Input is gated through
 * NotificationUI's DisableUI and isEnableUI: PlayStartAnim locks it and EndAllAnimations unlocks
 * it 2.5 s later. BackToHome moves the camera back to the origin and replays the entrance.
 */
using UnityEngine;
using System.Collections;

public class MainMenuUI : MonoBehaviour {
	/// <summary>
	/// Lazily filled by instance and reused afterwards.
	/// </summary>
	static MainMenuUI _instance;
	public GameObject settings;
	public GameObject help;
	public GameObject store;

	public GameObject mainmenu;
	public GameObject sidemenu;
	
	public GameObject rightMost;
	
	public GameObject camera;

	public GameObject singleMode;
	public GameObject friendsMode;

	public GameObject helpBtn, storeBtn, leaderboardBtn, settingsBtn;

	public GameObject particleSingleModePrefab;
	public GameObject particleSingleModePrefab2;
	/// <summary>
	/// singleModeSaved is where the entrance particles spawn; singleModeSavedPosition is the local
	/// position singleMode is put back to before each entrance tween.
	/// </summary>
	public Transform singleModeSaved;
	public Vector3 singleModeSavedPosition;

	/// <summary>
	/// Finds the first MainMenuUI in the scene on first use and caches it; returns null if the
	/// scene has none.
	/// </summary>
	public static MainMenuUI instance
	{
		get 
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<MainMenuUI>();
			}
			
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		// Clears the overlay, though PlayStartAnim below locks input again straight away.
		NotificationUI.instance.DisableUI(false);

		Common.stateMusicBG = Common.StateMusic.Menu;
		Audio.instance.PlayTheme(0);
		PlayStartAnim();
		sidemenu.SetActive(false);
		rightMost.SetActive(true);

		// The side menu appears only when the transition calls ActiveSideMenu back; until then
		// rightMost stays shown.
		TransitionScene.instance.TransitionIn(ActiveSideMenu, 5);

		// for test
		if (SceneManager.debugMode) {
			PlayerData.currentHearts = 1000;
			GameData.instance.IncreaseHearts(1);
		}
	}
	
	/// <summary>
	/// sidemenu and rightMost are toggled as a pair, so only one of them is visible at a time.
	/// </summary>
	public void ActiveSideMenu()
	{
		sidemenu.SetActive(true);
		rightMost.SetActive (false);
	}
	
	/// <summary>
	/// Does nothing while input is locked, so taps during the entrance animation or under a popup
	/// are ignored. The tutorial flag is cleared so the game loads in normal mode, and input is
	/// locked last to block a second tap while the game loads.
	/// </summary>
	public void SingleMode () {
		RoadManager.tutorialModeHelpScreen = false;
		if(NotificationUI.instance.isEnableUI){
			Audio.instance.PlaySound(Audio.instance.menu_start);
			
			Common.stateMusicBG = Common.StateMusic.Continue;
			Audio.instance.PlayTheme(0);
			
			sidemenu.SetActive(false);
			rightMost.SetActive(true);
			
			SceneManager.instance.LoadMainGame(false);
			
			DisableUI();
		}
	}
	
	
	/// <summary>
	/// Only shows a notification and hides the side menu; no scene is loaded.
	/// </summary>
	public void FriendsMode () {
		NotificationUI.instance.AddNotification("Friends mode will be available soon!");
		Audio.instance.PlaySound(Audio.instance.menu_start);
		sidemenu.SetActive(false);
		rightMost.SetActive(true);
	}
	
	/// <summary>
	/// Shows only the settings panel of the three. The camera slides to x = screenWidth, where the
	/// panel sits. Input is locked for 0.5 s, half of the 1 s camera tween.
	/// </summary>
	public void OpenSettings () {
		settingsBtn.GetComponent<UISprite>().enabled = true;
		settings.SetActive(true);
		help.SetActive(false);
		store.SetActive(false);
		
		settings.GetComponent<SettingsMenuUI>().OnPlayAnimation();
		CameraMoving(true);
		DisableUI();
		
		Invoke ("EnableUI",0.5f);
		
	}
	/// <summary>
	/// Hides all three panels and sets the tutorial flag. It then takes the same gated path as
	/// SingleMode, so the main game loads in help mode.
	/// </summary>
	public void OpenHelp() {
		helpBtn.GetComponent<UISprite>().enabled = true;
		settings.SetActive(false);
		help.SetActive(false);
		store.SetActive(false);

		RoadManager.tutorialModeHelpScreen = true;
		if(NotificationUI.instance.isEnableUI){
			Audio.instance.PlaySound(Audio.instance.menu_start);
			
			Common.stateMusicBG = Common.StateMusic.Continue;
			Audio.instance.PlayTheme(0);
			
			sidemenu.SetActive(false);
			rightMost.SetActive(true);
			
			SceneManager.instance.LoadMainGame(false);
			
			DisableUI();
		}
	}
	
	public void OpenStore() {
		storeBtn.GetComponent<UISprite>().enabled = true;
		settings.SetActive(false);
		help.SetActive(false);
		store.SetActive(true);
		
		store.GetComponent<StoreMenuUI>().OnPlayAnimation();
		CameraMoving(true);
		DisableUI();
		
		Invoke ("EnableUI",0.5f);
	}

	/// <summary>
	/// Fires the leaderboard event at once and calls GameService half a second later.
	/// </summary>
	public void OpenLeaderboard()
	{
		print ("XXXX open leaderboard");
		EventManager.showLeaderboards();
		Invoke("openLeaderboardDelayed", .5f);
	}

	private void openLeaderboardDelayed()
	{
		GameService.instance.showLeaderboards();
	}

	
	public void BackToHome () {
		CameraMoving(false);
		PlayStartAnim();
	}
	
	/// <summary>
	/// true moves the camera to local x = screenWidth and false moves it to the local origin, each
	/// over 1 s.
	/// </summary>
	private void CameraMoving(bool outside) {
		if (outside) {
			iTween.MoveTo (camera, iTween.Hash ("position", new Vector3 (ScreenResolution.instance.screenWidth, 0, 0), "time", 1f, "islocal", true));
		}
		else {
			iTween.MoveTo (camera, iTween.Hash ("position", new Vector3 (0, 0, 0), "time", 1f, "islocal", true));
		}
	}
	
	
	/// <summary>
	/// true shows NotificationUI's overlay and sets isEnableUI to false, which SingleMode and
	/// OpenHelp check.
	/// </summary>
	public void DisableUI () {
		NotificationUI.instance.DisableUI(true);
	}
	
	public void EnableUI() {
		NotificationUI.instance.DisableUI(false);
	}
	
	
	/// <summary>
	/// Each MoveFrom starts its object at the given local offset and eases it back to its current
	/// position over 1 s. singleMode starts at 0.5 s, store and leaderboard at 1.3 s, help and
	/// settings at 1.5 s. The last tween ends at 1.5 + 1 = 2.5 s, which matches the
	/// EndAllAnimations delay.
	/// </summary>
	public void PlayStartAnim () {
		NotificationUI.instance.DisableUI(true);

		// Restores the saved spot so the MoveFrom below ends at the same place on every replay.
		singleMode.transform.localPosition = singleModeSavedPosition;
		playFloatingAnim(false);
		
		iTween.MoveFrom(helpBtn, iTween.Hash ("position", new Vector3(-1275f, -680, 0), "time", 1f, "easetype",  iTween.EaseType.easeOutCubic, "isLocal", true, "delay", 1.5f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", helpBtn));
		
		iTween.MoveFrom(storeBtn, iTween.Hash ("position", new Vector3(-1275f, -680, 0), "time", 1f, "easetype",  iTween.EaseType.easeOutCubic, "isLocal", true, "delay", 1.3f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", storeBtn));
		
		iTween.MoveFrom(leaderboardBtn, iTween.Hash ("position", new Vector3(-929, -668, 0), "time", 1f, "easetype",  iTween.EaseType.easeOutCubic, "isLocal", true, "delay", 1.3f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", leaderboardBtn));
		
		iTween.MoveFrom(settingsBtn, iTween.Hash ("position", new Vector3(-929, -668, 0), "time", 1f, "easetype",  iTween.EaseType.easeOutCubic, "isLocal", true, "delay", 1.5f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", settingsBtn));
		
		iTween.MoveFrom(singleMode, iTween.Hash ("position", new Vector3(-1217, -860, 0), "time", 1f, "easetype",  iTween.EaseType.easeOutCubic, "isLocal", true, "delay", 0.5f, "oncomplete", "Move_FE", "oncompletetarget", gameObject, "oncompleteparams", singleMode));

		// Both particle prefabs spawn at 0.9 s, while singleMode's tween (0.5 s delay, 1 s long)
		// is still running.
		StartCoroutine(InstanceParticle(0.9f, singleModeSaved, particleSingleModePrefab));
		StartCoroutine(InstanceParticle (0.9f, singleModeSaved, particleSingleModePrefab2));

		
		Invoke ("EndAllAnimations", 2.5f);
	}

	/// <summary>
	/// Waits, spawns the prefab at the world position of go, then turns it to 160 degrees about z.
	/// </summary>
	private IEnumerator InstanceParticle(float delay, Transform go, GameObject prefab)
	{
		yield return new WaitForSeconds(delay);
		GameObject game = (GameObject)Instantiate(prefab, go.position, Quaternion.identity);
		game.transform.localEulerAngles = new Vector3(0,0,160);
	}
	
	public void Move_FE (GameObject parent) {
		
	}
	
	public void ratingDialogCallback(string message) {
		Debug.Log(message);
	}
	
	/// <summary>
	/// Unlocks input and starts floating once every entrance tween has finished.
	/// </summary>
	private void EndAllAnimations () {
		NotificationUI.instance.DisableUI(false);

		playFloatingAnim(true);
	}
	
	/// <summary>
	/// The two modes are opposite. true starts Floating, clears the Motion tails and disables
	/// Motion. false stops floating and re-enables Motion during the entrance.
	/// </summary>
	private void playFloatingAnim(bool flag)
	{
		if (flag) {
			singleMode.GetComponent<Floating>().StartAnim();
			singleMode.GetComponent<Motion>().undrawTails();
			singleMode.GetComponent<Motion>().enabled = !flag;
		} else {
			singleMode.GetComponent<Floating>().isFloat = flag;
			singleMode.GetComponent<Motion>().enabled = !flag;
		}
	}
	
	#region common
	public void smallButtonSound () {
		Audio.instance.PlaySound(Audio.instance.menu_smallButton);
	}
	
	public void startButtonSound () {
		Audio.instance.PlaySound(Audio.instance.menu_start);
	}
	
	public void backButtonSound () {
		Audio.instance.PlaySound(Audio.instance.menu_backButton);
	}
	#endregion	
}
