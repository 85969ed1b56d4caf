/*
 * Acts as one chapter button on a mission-select screen; chapter -1 is the daily quest, and every
 * other chapter covers a run of consecutive missions. The four setters wire the mission panel, the
 * chapter panel, the grid and the home button, and they must be assigned before any click. On
 * Start the button is locked or unlocked by the player's progress. A click fills the grid rows
 * through CreateMissionPhaseButton, hides the spare rows, shows the mission panel and hides the
 * chapter panel, and Update repeats that click after a battle.
 */
using UnityEngine;

public class Book : MonoBehaviour 
{
	GameObject _missionPanel;
	GameObject _thisPanel;
	Transform _grid;
	HomeOrReturnMission _homeButton;
	public int _numChapter;
    public FocusOnMission _focus;
    private bool _isEnable = true;

    public GameObject MissionPanel
    {
        set
        {
            _missionPanel = value;
        }
    }

    public GameObject Chapters
    {
        set
        {
            _thisPanel = value;
        }
    }

    public Transform GridTransform
    {
        set
        {
            _grid = value;
        }
    }

    public HomeOrReturnMission HomeButton
    {
        set
        {
            _homeButton = value;
        }
    }

	void Start()
	{
        // Because && binds tighter than ||, the button locks when it is the daily chapter and
        // DailyPhase is above 2, or when the current mission comes before this chapter's first
        // mission. For example, chapter 2 starts at getPastMission(2) = 20, so CurrentMissionIndex
        // 15 locks it. Only one child survives: Lock or Label.
        if (_numChapter == -1 && RunTimeData.DailyPhase > 2 || (RunTimeData.CurrentMissionIndex - getPastMission(_numChapter)) < 0)
        {
            _isEnable = false;
            Destroy(transform.FindChild("Label").gameObject);
        }
        else
        {
            Destroy(transform.FindChild("Lock").gameObject);
        }
	}

    void Update()
    {
        // After a battle, a chapter reopens itself. Only the chapter whose range holds NumMission
        // qualifies; it clears the flag.
        if (RunTimeData.BattleToMission)
        {
            if (_numChapter == -1)
            {
                if (RunTimeData.NumMission == -1)
                {
                    RunTimeData.BattleToMission = false;
                    OnClick();
                }
            }
            else
            {
                // For example, chapter 1 spans getPastMission(1) = 12 up to getPastMission(2) =
                // 20, so it reopens for missions 12 to 19.
                if (RunTimeData.NumMission >= getPastMission(_numChapter) && RunTimeData.NumMission < getPastMission(_numChapter + 1))
                {
                    RunTimeData.BattleToMission = false;
                    OnClick();
                }
            }
        }
    }

	void OnClick()
	{
        if (!_isEnable)
        {
            return;
        }
		if (_numChapter == -1)
		{
			daily();
		}
		else
		{
			int row = 0;
            int nb = getNumberMission(_numChapter);
            int past = getPastMission(_numChapter);

            _missionPanel.SetActive(true);

            // Rows get consecutive mission indices starting at past; a row's init hides the row
            // itself if its mission is beyond the current one.
            for (; row < _grid.childCount && row < nb; ++row)
            {
                _grid.GetChild(row).GetComponent<CreateMissionPhaseButton>().init(past + row);
            }
			// Rows beyond this chapter's mission count are hidden.
			for (; row < _grid.childCount; ++row)
			{
				_grid.GetChild(row).gameObject.SetActive(false);
			}
            _homeButton.Home = false;
			_focus.init(_numChapter);
			_thisPanel.SetActive(false);
		}
	}
	
	void daily()
	{
        if (_missionPanel == null)
        {
            Debug.LogWarning("TA RACE");
        }
		_missionPanel.SetActive(true);
            	
		// Only the first row shows the daily quest, so the grid is repositioned after the other
		// rows are hidden.
		_grid.GetChild(0).GetComponent<CreateMissionPhaseButton>().daily();
		for (int i = 1; i < _grid.childCount; ++i)
		{
			_grid.GetChild(i).gameObject.SetActive(false);
		}
		_homeButton.Home = false;
		_focus.init(_numChapter);
		_grid.GetComponent<UIGrid>().Reposition();
		_thisPanel.SetActive(false);
	}

    /// <summary>
    /// Chapter 1 has 8 missions and every other chapter has 12.
    /// </summary>
    static public int getNumberMission(int num)
    {
        switch(num)
        {
            case 1:
                return (8);
            default:
                return (12);
        }
    }

    /// <summary>
    /// Adds up the sizes of chapters 0 to num-1, which gives the index of chapter num's first
    /// mission; for example, num 3 gives 12+8+12 = 32. A zero or negative num gives 0.
    /// </summary>
    static public int getPastMission(int num)
    {
        int ret = 0;

        while (num-- > 0)
        {
            ret += getNumberMission(num);
        }
        return (ret);
    }
} 
