/*
 * Fills one mission row of the mission list: title, description, character portrait, reward, and a
 * row of phase buttons built at runtime. init(int) points the title and description labels at a
 * mission, then init() fills them, builds two, three or four phase buttons from the mission's
 * stage count, and picks how the reward is shown. daily() sets up the same row for the daily quest
 * with fixed text and three buttons. Each phase button is a child named Button plus its phase
 * number, and its sprite shows locked, playable or done by comparing phase ranks with the player's
 * progress. DestroyButton removes those buttons and undoes the reward sprite changes.
 */
using UnityEngine;

public class CreateMissionPhaseButton : MonoBehaviour
{
    public UIAtlas Atlas;

    public int MissionIndex;

    public UISprite RewardSprite;
    public UILabel RewardNumber;
    private int nbButton;
    private Vector3 rewardPosition;
    private Vector3 rewardScale;

    public void init(int missionIndex)
    {
        // The index goes to the label helpers before init() runs, so they read the right mission.
        MissionIndex = missionIndex;
        transform.FindChild("Label_title").GetComponent<ApplyTitle>().MissionIndex = missionIndex;
        transform.FindChild("Label_missionDescription").GetComponent<ApplyDescription>().MissionIndex = missionIndex;
        transform.FindChild("char").GetComponent<UISprite>().spriteName = getCharSpriteName(missionIndex);
        init();
    }

    public void daily()
    {
        string title;
        string description;

        // The text is French when the system language is French and English otherwise.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                title = "Quete du jour";
                description = "Effectue une mission pour le compte de la Shogi Academy pour obtenir\ndes pieces et de l'experience !";
                break;
            default:
                title = "Daily Quest";
                description = "Complete a mission for the Shogi Academy to gain coins and experience!";
                break;
        }
        // The reward sprite's position and scale are saved before they are changed below, so
        // DestroyButton can restore them.
        rewardPosition = RewardSprite.transform.localPosition;
        rewardScale = RewardSprite.transform.localScale;
        CreateThreeButtons(true);
        transform.FindChild("Label_title").GetComponent<UILabel>().text = title;
        transform.FindChild("Label_missionDescription").GetComponent<UILabel>().text = description;
           
        RewardNumber.text = "1500";
        RewardSprite.spriteName = "coin";
        // Places the coin 130 units to the right of the count label and shrinks it to 60%.
        RewardSprite.transform.localPosition = new Vector3(RewardNumber.transform.localPosition.x + 130, RewardSprite.transform.localPosition.y, RewardSprite.transform.localPosition.z);
        RewardSprite.transform.localScale *= 0.6f;
        transform.FindChild("icon").GetComponent<UISprite>().spriteName = "mission14";
        transform.FindChild("char").GetComponent<UISprite>().spriteName = getCharSpriteName(-1);
        // Three buttons were created, so DestroyButton removes Button0 to Button2.
        nbButton = 3;
    }

    public void init()
    {
        // Missions beyond the player's current one hide their row and leave the rest of it unset.
        if ((MissionIndex * 10) > (RunTimeData.CurrentMissionIndex * 10))
        {
            gameObject.SetActive(false);
            return;
        }

        transform.FindChild("Label_title").GetComponent<ApplyTitle>().init();
        transform.FindChild("Label_missionDescription").GetComponent<ApplyDescription>().init();
        
        // The stage count picks the layout. Counts other than 2, 3 or 4 create no buttons, but
        // nbButton still records the count.
        int nb = RunTimeData.MissionIndex[MissionIndex].listStage.Count;
        nbButton = nb;

        if (nb == 3)
		{
			CreateThreeButtons ();
		}
        else if (nb == 4)
        {
            CreateFourButtons();
        }
        else if (nb == 2)
        {
            CreateTwoButtons();
        }

        // Saved for DestroyButton before the coin case below moves and scales the sprite.
        rewardPosition = RewardSprite.transform.localPosition;
        rewardScale = RewardSprite.transform.localScale;
        // Token and card rewards show only an icon, and coin rewards also show the amount. Any
        // other type leaves the sprite as it is.
        switch (RunTimeData.MissionIndex[MissionIndex].typeReward)
        {
            case "token":
                RewardNumber.text = "";
                RewardSprite.spriteName = "jeton_gold";
                break;
            case "card":
                RewardNumber.text = "";
                RewardSprite.spriteName = "ressource-carte-reward";
                break;
            case "coin":
                RewardNumber.text = RunTimeData.MissionIndex[MissionIndex].nbReward.ToString();
                RewardSprite.spriteName = "coin";
                RewardSprite.transform.localPosition = new Vector3(RewardNumber.transform.localPosition.x + 130, RewardSprite.transform.localPosition.y, RewardSprite.transform.localPosition.z);
                RewardSprite.transform.localScale *= 0.6f;
                break;
        }
        // Icon names count from 1, so mission 0 uses mission1.
        transform.FindChild("icon").GetComponent<UISprite>().spriteName = "mission" + (MissionIndex + 1);
    }

    /// <summary>
    /// All buttons sit on one row at y -460; three buttons are spaced 500 apart, centred on x 0.
    /// </summary>
    private void CreateThreeButtons(bool daily = false)
    {
        CreateButton(gameObject, 0, new Vector3(-500.0f, -460.0f, 0), daily );
		CreateButton(gameObject, 1, new Vector3(0.0f, -460.0f, 0), daily);
        CreateButton(gameObject, 2, new Vector3(500.0f, -460.0f, 0), daily);
    }

    /// <summary>
    /// Four buttons are spaced 380 apart, symmetric about x 0.
    /// </summary>
    private void CreateFourButtons()
    {

        CreateButton(gameObject, 0, new Vector3(-570.0f, -460.0f, 0));
        CreateButton(gameObject, 1, new Vector3(-190.0f, -460.0f, 0));
        CreateButton(gameObject, 2, new Vector3(190.0f, -460.0f, 0));
        CreateButton(gameObject, 3, new Vector3(570.0f, -460.0f, 0));
    }

    private void CreateTwoButtons()
    {
        CreateButton(gameObject, 0, new Vector3(-250.0f, -460.0f, 0));
        CreateButton(gameObject, 1, new Vector3(250.0f, -460.0f, 0));
    }

    /// <summary>
    /// Restores the reward sprite, only for rows that were set up, and removes Button0 up to nbButton-1, stopping at the first one
    /// missing. Any child named "Sprite", such as the current-stage marker, is removed too.
    /// </summary>
    public void DestroyButton()
    {
        if (rewardScale != Vector3.zero)
        {
            RewardSprite.transform.localPosition = rewardPosition;
            RewardSprite.transform.localScale = rewardScale;
        }
        for (int i = 0; i < nbButton; ++i)
        {
            Transform buttonTransform = transform.FindChild("Button" + i);
            if (buttonTransform == null)
            {
                return;
            }
            Destroy(buttonTransform.gameObject);
            if (transform.FindChild("Sprite") != null)
            {
                Destroy(transform.FindChild("Sprite").gameObject);
            }
        }
    }
    // Kee compte du nom des buttons "Button" + "i" i = numero du button
	private GameObject CreateButton(GameObject go, int phase, Vector3 position, bool daily = false)
	{
        // Builds a child of go named Button plus phase at position, pulled 5 units forward in z.
        // It gets a sliced-sprite background whose look depends on progress, a collider, a
        // CustomMissionButton, and scale and offset feedback.
        GameObject parent = go;
        int baseDepth = 1;

        go = NGUITools.AddChild(go);
        go.name = "Button" + phase;
        go.transform.localPosition = new Vector3(position.x, position.y, position.z - 5);
        
        UISlicedSprite button_sprite = NGUITools.AddWidget<UISlicedSprite>(go);

        button_sprite.name = "Background";
        button_sprite.depth = baseDepth;
        button_sprite.atlas = Atlas;

        // Phases are ranked as mission*10+phase, so mission 2 phase 1 is 21. If the player is at
        // mission 2 phase 3 (rank 23), phase 1 shows as done, phase 3 as current and phase 4 as
        // locked. This ranking holds only while a mission has fewer than 10 phases.
        int phaseIndex = MissionIndex * 10 + phase;
        int currentIndex = RunTimeData.CurrentMissionIndex * 10 + RunTimeData.CurrentPhaseIndex;

        // For the daily quest, the raw phase is compared with DailyPhase instead.
        if (daily)
        {
            phaseIndex = phase;
            currentIndex = RunTimeData.DailyPhase;
        }
		if (phaseIndex > currentIndex)
		{
			button_sprite.spriteName = "ressource_verroux";
            button_sprite.transform.localScale = new Vector3(341f, 335f, 1);
		}
		else if (phaseIndex == currentIndex)
		{
			button_sprite.spriteName = "ressource_play";
            button_sprite.transform.localScale = new Vector3(415f, 409f, 1);
            // The bobbing marker is added to the row, not to the button, 200 units above the
            // button, and it ping-pongs 50 units up over 0.8 s. DestroyButton finds it by the name
            // Sprite.
            UISprite marker = NGUITools.AddWidget<UISprite>(parent);
            marker.atlas = Atlas;
            marker.spriteName = "ressource_indic";
            marker.transform.localPosition = new Vector3(position.x, position.y + 200, position.z);
            marker.depth = baseDepth + 1;
            marker.transform.localScale = new Vector3(107f, 147f);
            TweenPosition tween = marker.gameObject.AddComponent<TweenPosition>();
            tween.method = UITweener.Method.EaseInOut;
            tween.style = UITweener.Style.PingPong;
            tween.from = tween.transform.localPosition;
            tween.to = new Vector3(tween.transform.localPosition.x, tween.transform.localPosition.y + 50, tween.transform.localPosition.z);
            tween.duration = 0.8f;
		}
		else
		{
			button_sprite.spriteName = "ressource_success";
            button_sprite.transform.localScale = new Vector3(341f, 335f, 1);
		}
        button_sprite.MakePixelPerfect();
        NGUITools.AddWidgetCollider(go);

        CustomMissionButton button = go.AddComponent<CustomMissionButton>();
        button.tweenTarget = button_sprite.gameObject;
        button.enabled = true;
        button.defaultColor = Color.white;
        button.hover = Color.white;
        
        // Locked buttons keep MissionIndex and PhaseIndex at -1, so clicking them does nothing.
        // Daily buttons get MissionIndex -5, which CustomMissionButton treats as the daily quest.
        if (phaseIndex <= currentIndex)
        {
            button.PhaseIndex = phase;
            button.MissionIndex = MissionIndex;
            if (daily)
            {
                button.MissionIndex = -5;
            }
        }
        go.AddComponent<UIButtonScale>();
        go.AddComponent<UIButtonOffset>();
		return (go);
	}

    /// <summary>
    /// Maps a mission index to a character sprite name; -1 (daily), 4 and any index not listed fall
    /// back to Leo.
    /// </summary>
    private string getCharSpriteName(int index)
    {
        switch (index)
        {
            case 0:
                return ("pr_owen");
            case 1:
                return ("Julietta");
            case 2:
                return ("Bradow");
            case 3:
                return ("Ema");
            case 5:
                return ("Longbeard");
            case 6:
                return ("Pyro");
            case 7:
                return ("Zephial");
            case 8:
                return ("Bulthar");
            case 9:
                return ("Amelia");
            case 10:
                return ("pr_owen");
            case 11:
                return ("Bradow");
            case 12:
                return ("Ema");
            case 13:
                return ("lucas");
            case 14:
                return ("Zural");
            case 15:
                return ("lucas");
            case 16:
                return ("Gorg");
            case 17:
                return ("Zural");
            case 18:
                return ("Corruptus");
            case 19:
                return ("Lazarus");
        }
        return ("Leo");
    }
}
