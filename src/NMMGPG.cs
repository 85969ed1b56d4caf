/*
 * Main menu button for Google Play Games. When signed in, a click shows achievements; otherwise it
 * starts authentication. The outcome arrives through the GPGManager events subscribed in Start.
 */
using UnityEngine;

public class NMMGPG : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		GPGManager.authenticationSucceededEvent += authSucceed;
		GPGManager.authenticationFailedEvent += authFailed;
	}
	
	void OnDisable()
    {
		// The handlers are removed on disable only when not running on iPhone.
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
        	GPGManager.authenticationSucceededEvent -= authSucceed;
        	GPGManager.authenticationFailedEvent -= authFailed;
		}
    }
	
	void OnClick()
	{
		if (PlayGameServices.isSignedIn())
		{
			PlayGameServices.showAchievements();
		}
		else
		{
			PlayGameServices.authenticate();
		}
	}
	
	
	void authSucceed(string obj)
    {
		// The saved GPGConnect key limits this sync to the first successful sign-in for the stored
		// save data.
		if (!ES2.Exists("GPGConnect"))
		{
			checkGPGAchievement();
		}
        refresh();
    }
    
    void authFailed(string obj)
    {
        refresh();
    }
	
	void refresh()
    {
    }
	
	void checkGPGAchievement()
	{
		// Walks categories 0 to 4 and unlocks on Play Games each achievement whose resolved value
		// is -2. It then saves the GPGConnect flag.
		for (int i = 0; i < 5; i++)
		{
			sAchievementCategory cat = AchievementManager.getThisCategory((sAchievementCategory.eCategory)i);
			foreach (sAchievement ach in cat.achievementList)
			{
				if (ach.resolved == -2)
				{
					PlayGameServices.unlockAchievement(PGSAndroid.Instance.getHash(cat.category, ach.id), true);
				}
			}
		}
		ES2.Save(true, "GPGConnect");
	}
	
	void amazonServiceReady()
    {
        AGSAchievementsClient.Initialize();
        checkGPGAchievement();
    }
}
