/*
 * Plays a mission phase's dialogue, either its opening or its closing script, showing up to five
 * lines per mouse click. Start finds the phase and shows the first speaker and page. Each click
 * calls MajDialBox, which asks checkDial whether the current speech is used up. If it is,
 * checkDial moves to the next speech and speaker, or leaves the scene after the last one. _nDial
 * and _nLine are the shared cursors into the speech list and the current speech's lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionDial : Entity 
{
    private List<sDialMission>  _dial;
	/// <summary>
	/// Toggled after every speech. While false the head goes to x 400 and is mirrored; while true
	/// it goes to x 1648 unmirrored, so speakers alternate sides, starting at the left.
	/// </summary>
	private bool				_atLeft;
	private int					_nLine;
	private int					_nDial;
	private GameObject			_charHead;
	private Transform[]			_line;
	private bool				_wasInTuto;
	private float				_xLeft = 400.0f;
	private float				_xRight = 1648.0f;

	protected override void Start()
	{
		sMissionAction mission = RunTimeData.MissionAction[RunTimeData.NumMission];
		sMissionDetails missionDetails = null;

		foreach (sMissionDetails phase in mission.phases)
		{
			if (phase.id == RunTimeData.NumPhase)
			{
				missionDetails = phase;
				break;
			}
		}

		// Requires a phase whose id equals NumPhase; StartMission selects the opening speeches,
		// otherwise the closing ones.
		_dial = RunTimeData.StartMission ? missionDetails.dialStart : missionDetails.dialEnd;

		_charHead = GameObject.Find("SpeakerHead");
		_line = new Transform[5];

		for (int i = 1; i < 6; ++i)
			_line[i - 1] = transform.FindChild("Line" + i.ToString());

		switchSpeaker();
		MajDialBox();

		// Clearing InTuto and remembering it in _wasInTuto lets checkDial send a finished tutorial
		// ending back to Missions_2 instead of EndGame.
		if (RunTimeData.InTuto && !RunTimeData.StartMission)
		{
			RunTimeData.InTuto = false;
			_wasInTuto = true;
		}
	}

	protected override void Update()
	{
		if (Input.GetMouseButtonDown(0))
			MajDialBox();
	}

	private void		MajDialBox()
	{
		if (checkDial() == false)
			return ;

		_line[0].GetComponent<tk2dTextMesh>().text = _dial[_nDial].line[_nLine++];
		_line[1].GetComponent<tk2dTextMesh>().text = isDialEnd() ? string.Empty : _dial[_nDial].line[_nLine++];
		_line[2].GetComponent<tk2dTextMesh>().text = isDialEnd() ? string.Empty : _dial[_nDial].line[_nLine++];
		_line[3].GetComponent<tk2dTextMesh>().text = isDialEnd() ? string.Empty : _dial[_nDial].line[_nLine++];
		_line[4].GetComponent<tk2dTextMesh>().text = isDialEnd() ? string.Empty : _dial[_nDial].line[_nLine++];

		for (int i = 0; i < 5; ++i)
			_line[i].GetComponent<tk2dTextMesh>().Commit();
	}

	private bool		checkDial()
	{
		if (isDialEnd())
		{
			++_nDial;
			_nLine = 0;
			if (isListDialEnd())
			{
				if (RunTimeData.StartMission)
					RunTimeData.LoadLevel("Game");
				else
				{
					// Mission 0, phases 0 and 1, count as won without asking RoundManager.
					if (RunTimeData.NumMission == 0 && RunTimeData.NumPhase < 2)
						RunTimeData.PlayerWin = true;
					else
						RunTimeData.PlayerWin = RoundManager.Instance.playerWin();

					if (_wasInTuto == true)
					{
						RunTimeData.InTuto = false;
						RunTimeData.InMission = false;
						RunTimeData.BattleToMission = true;
						RunTimeData.LoadLevel("Missions_2");
					}
					else
					{
						RunTimeData.NextScene = "Missions_2";
						RunTimeData.LoadLevel("EndGame");
					}
				}
				return false;
			}
			switchSpeaker();
		}
		return true;
	}

	private void		switchSpeaker()
	{
		tk2dSprite sprite = _charHead.transform.FindChild("Head").GetComponent<tk2dSprite>();
		tk2dTextMesh name = _charHead.transform.FindChild("NameBox").FindChild("Name").GetComponent<tk2dTextMesh>();

		if (_dial[_nDial].characterName.Equals("NULL") == false)
		{
			if (_charHead.activeInHierarchy == false)
				_charHead.SetActive(true);

			_charHead.transform.position = Entity.adaptPosition(_atLeft ? _xRight : _xLeft, 1200.0f, _charHead.transform.position.z);
			_charHead.transform.FindChild("Head").GetComponent<tk2dSprite>().FlipX = !_atLeft;
			sprite.spriteId = sprite.GetSpriteIdByName(_dial[_nDial].spriteName);
			name.text = _dial[_nDial].characterName;
			name.Commit();
		}
		else if (_charHead.activeInHierarchy == true)
			_charHead.SetActive(false);

		_atLeft = !_atLeft;
	}

	private bool		isDialEnd()
	{
		return _dial[_nDial].line.Count == _nLine;
	}

	private bool		isListDialEnd()
	{
		return _dial.Count == _nDial;
	}
}
