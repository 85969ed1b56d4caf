/*
 * Handles the continue button after a battle. Start sorts the battle into network, mission or
 * ordinary play and loads a persisted battle counter, and ActivateButton picks the next scene from
 * that. Before leaving, it may open a review panel once, on a win when the counter reaches two.
 */
using UnityEngine;

public class ContinueMission : Button {
	
	public GameObject ReviewPanel;
	
	private bool _mission = false;
	private bool _retry = false;
	private bool _network = false;
	
	public Button _next;
    private int _battle;
    /// <summary>
    /// Each write is saved at once through ES2 under BattleReviewSave.
    /// </summary>
    private int battle
    {
        get
        {
            return _battle;
        }
        set
        {
            _battle = value;
            ES2.Save(_battle, "BattleReviewSave");
        }
    }
    /// <summary>
    /// Counts every call, win or loss; it returns true only on a win with the count at 2 or more,
    /// and then resets the count to 0.
    /// </summary>
    private bool TimeForReview()
    {
        battle++;
        if (RunTimeData.PlayerWin)
        {
            Debug.LogWarning("-->"+RunTimeData.TotalBattle);
            Debug.LogWarning("$>" + battle);
            if (battle >= 2)
            {
                battle = 0;
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }
    bool didReview;
	protected override void Start()
	{
		base.Start();
		if (RunTimeData.NetworkGame || RunTimeData.FakeIA)
		{
			RunTimeData.FakeIA = false;
			AchievementManager.addMultiPlayerBattle();
			RunTimeData.NetworkGame = false;
			_network = true;
		}
		else if (RunTimeData.NextScene != null && RunTimeData.NextScene.Equals("Missions_2"))
		{
			RunTimeData.NextScene = null;
			AchievementManager.completeMission();
			_mission = true;
			RunTimeData.BattleToMission = true;
				if (!RunTimeData.PlayerWin)
				{
					retryMod();
				}
		}
        if (ES2.Exists("BattleReviewSave"))
            _battle = ES2.Load<int>("BattleReviewSave");
        else
            _battle = 0;
	}
	
	protected override void ActivateButton () {
		// Does nothing while the _next button is not clickable.
		if (!_next._clicable)
			return;

        // The review is asked at most once per screen, and only while that social achievement's
        // resolved value is not -2. Showing the panel returns early, so the next press moves on
        // without asking again.
        if (!didReview && AchievementManager.getThisCategory(sAchievementCategory.eCategory.SOCIAL).achievementList[3].resolved != -2)
        {
            didReview = true;
            if (TimeForReview())
            {
                ReviewPanel.SetActive(true);
                return;
            }
        }
		if (_network)
			RunTimeData.NextScene = "MultiplayerLobby";
		else if (_mission)
		{
			if (_retry)
			{
				RunTimeData.StartMission = true;
				RunTimeData.InMission = true;
				RunTimeData.NextScene = "MissionDial";
			}
			else
				RunTimeData.NextScene = "Missions_2";
		}
		else
			RunTimeData.NextScene = "BattleParameters";
		// The scene loads here only when neither the missions nor the battles achievement check
		// returns true.
		if (!AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.MISSIONS) && !AchievementManager.checkAchievementChange(sAchievementCategory.eCategory.BATTLES))
			RunTimeData.LoadLevel(RunTimeData.NextScene);
	}
	private void retryMod()
	{
		tk2dSprite sp = transform.FindChild("Logo").GetComponent<tk2dSprite>();
		// A mission with NumMission -1 keeps the normal logo and gets no retry.
		if (_mission)
		{
			if (RunTimeData.NumMission == -1)
				return;
		}
		_retry = true;
		sp.spriteId = sp.GetSpriteIdByName("symbole_retry");
	}
}
