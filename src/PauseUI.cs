/*
 * Shows the pause overlay: PauseGame fades it in and pauses the road. UnPauseGame fades it out
 * over 0.25 s and unpauses. After 0.5 s it re-enables input, turns the pause button back on
 * through InGameUI.UnPauseReal, and deactivates. Each enable resets light_on to 10% alpha.
 */
using UnityEngine;
using PathologicalGames;
using TouchScript.Gestures;
using TouchScript.Gestures.TransformGestures;

public class PauseUI : MonoBehaviour {
	public UI2DSprite light_on;
	void OnEnable(){
		light_on.color = new Color(1f,1f,1f,0.1f);
	}
	
	public void PauseGame(){
		gameObject.SetActive(true);
		gameObject.GetComponent<UIPanel>().alpha = 0;
		TweenAlpha.Begin(gameObject,0.5f,1);
		
		RoadManager.instance.pause();
	}
	
	public void UnPauseGame(){
		TweenAlpha.Begin(gameObject,0.25f,0);
		RoadManager.instance.unpause();
		Invoke("DisablePauseUI",0.5f);
	}
	
	private void DisablePauseUI(){
		InGameUI.instance.EnableUI();
		InGameUI.instance.UnPauseReal();
		
		gameObject.SetActive(false);
	}
	
	public void Home(){
		InGameUI.instance.ReturnToMainMenu();
	}
}
