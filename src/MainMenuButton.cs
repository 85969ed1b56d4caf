/*
 * Runs every main menu button, with _type choosing the action. Most types load a scene through
 * RunTimeData.LoadLevel. Settings shows or hides three buttons found by name, and Sound flips and
 * saves the sound setting. On first launch, Battle and Arena go to the tutorial and remember where
 * to go next. Community requires a public name, otherwise it sends the player to Login with
 * NextScene set.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuButton : Button 
{
	public eType _type;

	public enum eType { SETTINGS, CARDS, BATTLE, SOUND, MISSIONS, MARKET, ACHIEVEMENT, ARENA, CREDITS, COMMUNITY }

	private sSettings _settingsVar;

	protected override void Start ()
	{
		base.Start ();

		// Only the SETTINGS button builds the list; GameObject.Find returns only active objects,
		// so the three buttons must be active when this Start runs, and they are hidden straight
		// after.
		if(_type == eType.SETTINGS)
		{
			_settingsVar = new sSettings();
			_settingsVar.hidden = true;
			_settingsVar.itemList = new List<GameObject>();
			_settingsVar.itemList.Add(GameObject.Find("CreditsButton"));
			_settingsVar.itemList.Add(GameObject.Find("TutorialButton"));
			_settingsVar.itemList.Add(GameObject.Find("SoundButton"));

			foreach(GameObject go in _settingsVar.itemList)
			{
				go.SetActive(false);
			}
		}
	}

	protected override void ActivateButton()
	{
        switch(_type)
        {
            case eType.SETTINGS:
                this.SettingsPressed();
                break;

            case eType.CARDS:
                RunTimeData.LoadLevel("CardsMenu");
                break;

            case eType.BATTLE:
                // The Music1 object is destroyed before entering battle.
                GameObject.Destroy(GameObject.Find("Music1"));
                if (RunTimeData.FirstLaunch)
                {
                    // FirstLevelLaunched records where to go once the tutorial is done.
                    RunTimeData.FirstLevelLaunched = "Game";
                    RunTimeData.LoadLevel("Tuto");
                }
                else
                {
                    RunTimeData.LoadLevel("Game");
                }
                break;

            case eType.MISSIONS:                
                RunTimeData.LoadLevel("Missions_2");
                break;

            case eType.ACHIEVEMENT:
                RunTimeData.LoadLevel("Achievement_2");
                break;

            case eType.MARKET:
                RunTimeData.LoadLevel("Market");
                break;

            case eType.ARENA:
                if (RunTimeData.FirstLaunch)
                {
                    RunTimeData.FirstLevelLaunched = "MultiplayerLobby";
                    RunTimeData.LoadLevel("Tuto");
                }
                else
                {
                    RunTimeData.LoadLevel("MultiplayerLobby");
                }
                break;

            case eType.CREDITS:
                RunTimeData.LoadLevel("Credits");
                break;

            case eType.SOUND:
                this.switchSound();
                break;
				
            case eType.COMMUNITY:
                this.loadLoginScene("Community");
                break;
        }
	}

    private void SettingsPressed()
    {
        // hidden true means the items are currently hidden: they are activated and the flag flips
        // to false, and the next press hides them again.
        foreach(GameObject go in _settingsVar.itemList)
        {
            go.SetActive(_settingsVar.hidden);
        }

        _settingsVar.hidden = !_settingsVar.hidden;
    }

    private void switchSound()        
    {
        RunTimeData.SoundActivate = !RunTimeData.SoundActivate;
        // The new setting is saved before the music is restarted or stopped.
        SaveManager.SaveMusicSettings();

        if (RunTimeData.SoundActivate)
        {
            SoundManager.Instance.restartMusic();
        }
        else
        {
            SoundManager.Instance.stopMusic();
        }
    }

	private void loadLoginScene(string scene){
		RunTimeData.InPopup = false;
		// With a null PublicName, Login is loaded and NextScene holds the requested scene.
		if(RunTimeData.PublicName != null){
			RunTimeData.LoadLevel(scene);
		}else{
			RunTimeData.NextScene = scene;
			RunTimeData.LoadLevel("Login");
		}
	}
}
