/*
 * Decides at start whether the review prompt or the TouchToStartPanel is shown, based on the
 * review achievement and RunTimeData.TotalBattle. Click opens the store review page and records
 * the review through AchievementManager.
 */
using UnityEngine;

public class NMMReviewManager : MonoBehaviour
{
	public GameObject TouchToStartPanel;
	
	// Use this for initialization
	void Start () 
	{
		if (AchievementManager.isReviewUnlocked())
		{
			Disable();
			return;
		}
		
		if (RunTimeData.TotalBattle < 5)
		{
			TouchToStartPanel.SetActive(true);
			gameObject.SetActive(false);
		}
		else
		{
			// On multiples of 5 the prompt stays visible and TotalBattle is bumped, so 10 battles
			// shows the prompt and becomes 11, which hides it on the next start.
			if (RunTimeData.TotalBattle % 5 == 0)
			{
				RunTimeData.TotalBattle++;
			}
			else
			{
				TouchToStartPanel.SetActive(true);
				gameObject.SetActive(false);
			}
		}
	}
	
	public void Disable()
	{
		TouchToStartPanel.SetActive(true);
		gameObject.SetActive(false);
	}
	
	public void Click()
	{
		Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=574452949");
		AchievementManager.review();
	}
}
