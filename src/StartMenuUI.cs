/*
 * Drives the start/again overlay in the game scene. SetUpStart hides it for a first run and
 * EnableBtn fades it in. SetUpAgain shows "Again" with the slider at 0.3 and fades in after 1 s.
 * StartGame loads the in-game UI, then either restarts or starts the road, and sets the music to
 * match.
 */
using UnityEngine;

public class StartMenuUI : MonoBehaviour 
{
	public GameObject title;
	public UILabel labelStartBtn;
	public UISlider slider;
	public BoxCollider startBtnCollider;

	private bool isAgain;
	/// <summary>
	/// Keeps OnChangeSlider silent until EndAnim, 1 s after SetUpAgain; StartGame clears it again.
	/// </summary>
	private bool isCompletelyLoadSlider;

	public float themeMusicDelayFirstStart = 0.2f;

	void Awake()
	{
		isAgain = false;
	}

	public void SetUpStart()
	{
		GetComponent<UIPanel>().alpha = 0;
		startBtnCollider.enabled = false;
		isAgain = false;
		labelStartBtn.text = "Start";
		slider.gameObject.SetActive(false);
		title.SetActive(true);
	}

	public void SetUpAgain()
	{
		title.SetActive(false);
		startBtnCollider.enabled = true;
		isAgain = true;

		slider.value = 0.3f;
		slider.gameObject.SetActive(true);
		labelStartBtn.gameObject.SetActive(true);
		labelStartBtn.text = "Again";

		Invoke("FadeIn",1);
		Invoke("EndAnim",1);
	}

	private void FadeIn()
	{
		TweenAlpha.Begin(gameObject, 0.5f, 1);
	}

	private void EndAnim()
	{
		isCompletelyLoadSlider = true;
	}

	/// <summary>
	/// Again resets the music to GameNotPrelude at once. A first start plays Get Ready after 1 s
	/// and starts the theme after themeMusicDelayFirstStart, 0.2 s by default.
	/// </summary>
	public void StartGame()
	{
		RoadManager.tutorialModeHelpScreen = false;
		isCompletelyLoadSlider = false;

		InGameUI.instance.LoadIngame();
		if (isAgain){ 
			Common.stateMusicBG = Common.StateMusic.GameNotPrelude;
			Audio.instance.PlayTheme(0);
			RoadManager.instance.again();
		
			
			Audio.instance.PlaySound(Audio.instance.ingame_retryButton);
		} else {
			RoadManager.instance.startGame();
			
			Audio.instance.PlaySound(Audio.instance.ingame_startButton);
			Audio.instance.PlaySoundDelay(Audio.instance.inGame_GetReady, 1);
			Common.stateMusicBG = Common.StateMusic.Game;
			Audio.instance.PlayTheme(themeMusicDelayFirstStart);
			
		}
	}

	public void EnableBtn()
	{
		startBtnCollider.enabled = true;
		TweenAlpha.Begin(gameObject, 0.5f, 1);
	}

	public void OnChangeSlider()
	{
		if (!isCompletelyLoadSlider)
			return;

		Audio.instance.PlaySoundOnlyNotPlay(Audio.instance.rewind);
	}
}
