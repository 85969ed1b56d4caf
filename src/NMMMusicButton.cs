/*
 * Toggles menu music and shows its state with the Cross sprite: logo_music when on, logo_musicoff
 * when off.
 */
using UnityEngine;

public class NMMMusicButton : MonoBehaviour
{
	public UISprite Cross;
	// Use this for initialization
	void Start () 
	{
		if (RunTimeData.SoundActivate)
		{
			Cross.spriteName = "logo_music";	
		}
		else
		{
			Cross.spriteName = "logo_musicoff";	
		}
		
	}

	
	void OnClick()
	{
		// The setting is saved before audio changes. When music is turned on, MenuMusic is started
		// only if AudioController is not already playing it.
		RunTimeData.SoundActivate = !RunTimeData.SoundActivate;
		SaveManager.SaveMusicSettings();
		if (RunTimeData.SoundActivate)
		{
			Cross.spriteName = "logo_music";
			SoundManager.Instance.restartMusic();
            if(!AudioController.IsPlaying("MenuMusic"))
            {
                SoundManager.Instance.playMusic("MenuMusic");
            }
		}
		else
		{
			Cross.spriteName = "logo_musicoff";
			SoundManager.Instance.stopMusic();
		}
	}
}
