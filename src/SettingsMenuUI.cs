/*
 * Runs the settings panel. On Start it shows the stored audio state by playing the "Cross"
 * animations on each toggle that is off. When MainMenuUI.OpenSettings calls OnPlayAnimation, the
 * toggles pop in one after another, the home button slides in and the light fades up. The toggle
 * handlers forward to Audio, which holds the flags FirstLoadScene reads.
 */
using UnityEngine;

public class SettingsMenuUI : MonoBehaviour {
	
	
	public GameObject sound;
	public GameObject music;
	public GameObject vibrate;
	public GameObject light;
	public GameObject home;
	
	
	// Use this for initialization
	void Start () {
		FirstLoadScene();
	}
	
	public void OnPlayAnimation()
	{
		// Each toggle scales up from zero over 1 s, starting at 0.2, 0.4 and 0.6 s, so vibrate
		// finishes at 1.6 s. Home slides in from one screen width to the right.
		iTween.ScaleFrom(sound, iTween.Hash("scale", new Vector3(0, 0, 0), "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "delay", 0.2f));
		iTween.ScaleFrom(music, iTween.Hash("scale", new Vector3(0, 0, 0), "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "delay", 0.4f));
		iTween.ScaleFrom(vibrate, iTween.Hash("scale", new Vector3(0, 0, 0), "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "delay", 0.6f));
		iTween.MoveFrom(home, iTween.Hash("position", new Vector3(ScreenResolution.instance.screenWidth, home.transform.localPosition.y,0), "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad, "delay", 0.2f));
		
		
		// Keeps the light's colour and sets only its alpha to 0, then fades it to 1 over 2 s.
		light.GetComponent<UI2DSprite>().color = new Color(light.GetComponent<UI2DSprite>().color.r, light.GetComponent<UI2DSprite>().color.g, light.GetComponent<UI2DSprite>().color.b, 0);
		TweenAlpha.Begin(light, 2, 1);
	}
	
	public void ToggleSound()
	{
		Audio.instance.ToggleSound();
	}
	
	public void ToggleMusic()
	{
		Audio.instance.ToggleMusic();
	}
	
	public void ToggleVibrate()
	{
		Audio.instance.ToggleVibrate();
	}
	
	/// <summary>
	/// For each setting that is off, plays forward every UIPlayAnimation on that button whose
	/// target is named "Cross". Settings that are on are left untouched.
	/// </summary>
	public void FirstLoadScene()
	{
		if(!Audio.instance.isVolumeSound)
		{
			UIPlayAnimation[] uis = sound.GetComponents<UIPlayAnimation>();
			for(int i=0; i<uis.Length; i++)
			{
				if(uis[i].target.name.Equals("Cross"))
				{
					uis[i].Play(true);
				}
			}
		}
		if(!Audio.instance.isVolumeMusic)
		{
			UIPlayAnimation[] uis = music.GetComponents<UIPlayAnimation>();
			for(int i=0; i<uis.Length; i++)
			{
				if(uis[i].target.name.Equals("Cross"))
				{
					uis[i].Play(true);
				}
			}
		}
		if(!Audio.instance.isVibrate)
		{
			UIPlayAnimation[] uis = vibrate.GetComponents<UIPlayAnimation>();
			for(int i=0; i<uis.Length; i++)
			{
				if(uis[i].target.name.Equals("Cross"))
				{
					uis[i].Play(true);
				}
			}
		}
	}
	
	
	#region Common
	public void onoffSoundButton () {
		Audio.instance.PlaySound(Audio.instance.menu_onoffButton);
	}
	
	public void onSoundButton () {
		Audio.instance.PlaySoundAnyway(Audio.instance.menu_onoffButton);
	}
	
	public void oppositeSoundButton () {
		Audio.instance.PlaySoundOpposite(Audio.instance.menu_onoffButton);
	}
	
	public void clickSoundButton () {
		Audio.instance.PlaySound(Audio.instance.click);
	}
	#endregion
	
}
