using UnityEngine;

public class MainMenuSoundControl : Entity
{
    protected override void Start()
    {
        // Menu music is not restarted when already playing, so it runs on across menu scenes.
        if (RunTimeData.SoundActivate)
        {
            if (!AudioController.IsPlaying("MenuMusic"))
            {
                SoundManager.Instance.playMusic("MenuMusic");
            }
        }
        else
        {
            // With sound off this only records the menu's track, for restartMusic.
            SoundManager.Instance.playMusic("MenuMusic");
            SoundManager.Instance.stopMusic();
        }
    }
}
