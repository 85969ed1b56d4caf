/*
 * Drives the mission tabs: one small tab per mission index entry, plus one big tab showing the
 * selected mission's details. Slider creates it, opens the big tab through setBigOngletData and
 * forwards clicks to bigOngletClicked. That call can close the big tab, switch the shown stage or
 * launch the mission. _numMission and _numStage carry the selection from the big tab to
 * launchMission.
 */
using UnityEngine;
using System.Collections.Generic;

public class OngletManager : IOngletManager
{
	private GameObject[]	_onglet;
	/// <summary>
	/// Starts at 12 so the constructor fetches twelve tab objects. init then resets it to 0 and
	/// counts it back up, one per mission.
	/// </summary>
	private int				_nbActiveOnglet = 12;
	private GameObject		_bigOnglet;
	private int				_numStage;
	private int				_numMission;
	List<sStage>			_stageSave;

	public						OngletManager(GameObject bigOnglet)
	{
		_onglet = getOnglets();
		_bigOnglet = bigOnglet;
		// Hiding before init covers all twelve tabs; init then shows only the ones it filled.
		hideOnglet(true);
		init();
	}

	//Accessor
	public int					ActiveOnglet()
	{
		return _nbActiveOnglet;
	}

	public GameObject[]			Onglets()
	{
		return _onglet;
	}

	//Method
	public void					hideOnglet(bool val)
	{
		for (int i = 0; i < _nbActiveOnglet; i++)
		{
			_onglet[i].SetActive(!val);
		}
	}

	public void					hideBigOnglet(bool val)
	{
		_bigOnglet.SetActive(!val);
	}

	public void					setBigOngletData(int i)
	{
		Transform trBigOnglet = _bigOnglet.transform;
		sMissionIndex mission = RunTimeData.MissionIndex[i];

		// Opening a mission resets the stage cursor to its first stage and remembers the mission
		// index for launchMission.
		_numStage = 0;
		_numMission = i;

		trBigOnglet.FindChild("Title").GetComponent<tk2dTextMesh>().text = mission.title;
		trBigOnglet.FindChild("Title").GetComponent<tk2dTextMesh>().Commit();

		trBigOnglet.FindChild("DetailsContentText").GetComponent<tk2dTextMesh>().text = mission.description;
		trBigOnglet.FindChild("DetailsContentText").GetComponent<tk2dTextMesh>().Commit();

		setReward(trBigOnglet, mission);

		setBanner(trBigOnglet, mission, i);
	}

	/// <summary>
	/// Returns true only for a Zip click, which closes the big tab and reshows the tabs so Slider
	/// unlocks. A Go click launches the mission, and any other click may change the stage.
	/// </summary>
	public bool				bigOngletClicked()
	{
		if (_bigOnglet.transform.FindChild("Zip").GetComponent<Button>().IsMouseOver() == true)
		{
			hideOnglet(false);
			hideBigOnglet(true);
			return (true);
		}
		else if (_bigOnglet.transform.FindChild("GoButton").GetComponent<Button>().IsMouseOver() == true)
			launchMission();
		else
			switchStageClicked();

		return (false);
	}

	//Private Method
	private GameObject[]		getOnglets()
	{
		GameObject[] objs = new GameObject[_nbActiveOnglet];

		for (int i = 0; i < _nbActiveOnglet; i++)
		{
			objs[i] = GameObject.Find("Onglet" + i);
		}
		return (objs);
	}

	private void				setOngletData(sMissionIndex mission)
	{
		// Fills tab number _nbActiveOnglet, then advances it, so missions fill tabs 0, 1, 2 and on
		// in order; the array holds twelve.
		Transform 	trOnglet = _onglet[_nbActiveOnglet].transform;

		trOnglet.FindChild("Title").GetComponent<tk2dTextMesh>().text = mission.title;
		trOnglet.FindChild("Title").GetComponent<tk2dTextMesh>().Commit();

		_nbActiveOnglet++;
	}

	private void				setReward(Transform trOnglet, sMissionIndex mission)
	{
		// Only coin rewards show an amount. Card and token rewards show an icon alone, placed
		// further left. Any other type leaves the previous reward display unchanged.
		switch (mission.typeReward)
		{
			case "coin":
				setRewardCoin(trOnglet, mission.nbReward);
				break;
			case "card":
				setRewardCard(trOnglet);
				break;
			case "token":
				setRewardToken(trOnglet, mission.nbReward);
				break;
			default:
				break;
		}
	}

	private void				setRewardCoin(Transform trOnglet, string val)
	{
		trOnglet.FindChild("RewardContentText").GetComponent<tk2dTextMesh>().text = val.ToString();
		trOnglet.FindChild("RewardContentText").GetComponent<tk2dTextMesh>().Commit();

		// Sets _pos, then calls initPosition to move the icon, here to x 780 instead of the 650
		// used when no amount is shown.
		trOnglet.FindChild("RewardIcon").GetComponent<Entity>()._pos = new Vector2(780.0f, 393.0f);
		trOnglet.FindChild("RewardIcon").GetComponent<Entity>().initPosition();
		trOnglet.FindChild("RewardIcon").GetComponent<tk2dSprite>().spriteId = trOnglet.FindChild("RewardIcon").GetComponent<tk2dSprite>().GetSpriteIdByName("Piece");
	}

	private void				setRewardCard(Transform trOnglet)
	{
		trOnglet.FindChild("RewardContentText").GetComponent<tk2dTextMesh>().text = string.Empty;
		trOnglet.FindChild("RewardContentText").GetComponent<tk2dTextMesh>().Commit();

		trOnglet.FindChild("RewardIcon").GetComponent<Entity>()._pos = new Vector2(650.0f, 393.0f);
		trOnglet.FindChild("RewardIcon").GetComponent<Entity>().initPosition();
		trOnglet.FindChild("RewardIcon").GetComponent<tk2dSprite>().spriteId = trOnglet.FindChild("RewardIcon").GetComponent<tk2dSprite>().GetSpriteIdByName("ressource-carte-reward");
	}

	private void				setRewardToken(Transform trOnglet, string val)
	{
		trOnglet.FindChild("RewardContentText").GetComponent<tk2dTextMesh>().text = string.Empty;
		trOnglet.FindChild("RewardContentText").GetComponent<tk2dTextMesh>().Commit();

		trOnglet.FindChild("RewardIcon").GetComponent<Entity>()._pos = new Vector2(650.0f, 393.0f);
		trOnglet.FindChild("RewardIcon").GetComponent<Entity>().initPosition();
		trOnglet.FindChild("RewardIcon").GetComponent<tk2dSprite>().spriteId = trOnglet.FindChild("RewardIcon").GetComponent<tk2dSprite>().GetSpriteIdByName("jeton bronze");
	}

	private void				setBanner(Transform trOnglet, sMissionIndex mission, int i)
	{
		// The banner sprite is chosen by mission index (index 3 uses mission3). The first stage is
		// shown, with the right arrow only if more stages follow; listStage must be non-empty.
		trOnglet.FindChild("Banner").GetComponent<tk2dSprite>().spriteId = trOnglet.FindChild("Banner").GetComponent<tk2dSprite>().GetSpriteIdByName("mission" + i);
		trOnglet.FindChild("Banner").FindChild("Title").GetComponent<tk2dTextMesh>().text = mission.listStage[0].title;
		trOnglet.FindChild("Banner").FindChild("Title").GetComponent<tk2dTextMesh>().Commit();

		trOnglet.FindChild("Banner").FindChild("RightArrow").renderer.enabled = (mission.listStage.Count > 1);
		trOnglet.FindChild("Banner").FindChild("LeftArrow").renderer.enabled = false;

		_stageSave = mission.listStage;
	}

	private void				switchStage(int sens)
	{
		// No bounds check here. switchStageClicked only calls this when the arrow for that
		// direction is visible, and arrows show only when a stage exists that way. With three
		// stages at 0, right moves to 1 and shows both arrows.
		_numStage += sens;
		_bigOnglet.transform.FindChild("Banner").FindChild("Title").GetComponent<tk2dTextMesh>().text = _stageSave[_numStage].title;
		_bigOnglet.transform.FindChild("Banner").FindChild("Title").GetComponent<tk2dTextMesh>().Commit();

		_bigOnglet.transform.FindChild("Banner").FindChild("RightArrow").renderer.enabled = (_numStage + 1 < _stageSave.Count);
		_bigOnglet.transform.FindChild("Banner").FindChild("LeftArrow").renderer.enabled = (_numStage > 0);
	}

	private void				switchStageClicked()
	{
		if (_bigOnglet.transform.FindChild("Banner").FindChild("RightArrow").renderer.enabled == true
			&& _bigOnglet.transform.FindChild("Banner").FindChild("RightArrow").GetComponent<Button>().IsMouseOver() == true)
			switchStage(1);
		else if (_bigOnglet.transform.FindChild("Banner").FindChild("LeftArrow").renderer.enabled == true
			&& _bigOnglet.transform.FindChild("Banner").FindChild("LeftArrow").GetComponent<Button>().IsMouseOver() == true)
			switchStage(-1);
	}

	private void				init()
	{
		_nbActiveOnglet = 0;

		foreach (sMissionIndex mission in RunTimeData.MissionIndex)
			setOngletData(mission);

		hideOnglet(false);
	}

	private void				launchMission()
	{
		// Mission 0, stages 0 and 1, run as the tutorial; the values set here are what MissionDial
		// reads to choose its script.
		if (_numMission == 0 && _numStage < 2)
			RunTimeData.InTuto = true;

		RunTimeData.InMission = true;
		RunTimeData.NumPhase = _numStage;
		RunTimeData.NumMission = _numMission;
		RunTimeData.StartMission = true;

		RunTimeData.LoadLevel("MissionDial");
	}

}
