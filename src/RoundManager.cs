/*
 * Tracks a best-of-three match: card counts for both sides in the current round, and who won each
 * decided round. init must run first, because it sets the static Instance and finds the scene
 * objects that the other methods use. Placing a card adds one to its owner's count, and returnCard
 * moves one point from one side to the other. Each change refreshes the score texts and avatar
 * moods. roundFinished records the round when the counts differ, then resets both counts to zero.
 */
using UnityEngine;

public class RoundManager
{
	private AvatarManager	_imgJ1;
	private AvatarManager	_imgJ2;

	private GameObject		_textScoreJ1;
	private GameObject		_textScoreJ2;

	private int				_valueScoreJ1;
	private int				_valueScoreJ2;

	private int 			_roundDone;
	private int				_roundTotalDone;

	private static RoundManager _instance;

	private bool[]			_playerWin;

	public RoundManager()
	{
	}

	public void init()
	{
		_instance = this;
		_playerWin = new bool[3];
		// In a mission with later stages still to come, the match resumes at round two. For
		// example, with three stages and NumPhase 0, 0+1 < 3, so the player starts with one win
		// and one loss.
		if (RunTimeData.InMission && RunTimeData.NumMission != -1 && RunTimeData.NumPhase + 1 < RunTimeData.MissionIndex[RunTimeData.NumMission].listStage.Count){
			_playerWin[0] = true;
			_playerWin[1] = false;
			_roundDone = 2;
		} else {
			_roundDone = 0;
			_roundTotalDone = 0;
		}
		initGameObject();
		majImgPlayer();
		_valueScoreJ1 = 0;
		_valueScoreJ2 = 0;
		_imgJ1.Init();
		_imgJ2.Init();
	}

	public void initGameObject ()
	{
		_textScoreJ1 = GameObject.Find ("PlayerScore1");
		_textScoreJ2 = GameObject.Find ("PlayerScore2");

		_imgJ1 = GameObject.Find ("PlayerImg1").GetComponent<AvatarManager>();
		_imgJ2 = GameObject.Find ("PlayerImg2").GetComponent<AvatarManager>();

		// Round markers below _roundDone are painted blue for player wins and red for losses, so
		// this needs the preset from init.
		for (int i = 0; i < _roundDone; i++) {
			GameObject.Find ("Round" + i.ToString ()).GetComponent<tk2dSprite> ().spriteId = GameObject.Find ("Round" + i.ToString ()).GetComponent<tk2dSprite> ().GetSpriteIdByName (_playerWin [i] ? "Point_Blue" : "Point_Red");
		}
	}

	public int NbRoundDone
	{
		get { return _roundDone; }
	}

	public int NbRoundTotalDone
	{
		get { return _roundTotalDone; }
	}

	public int ValueScoreJ1 {
		get { return _valueScoreJ1; }
	}

	public static RoundManager Instance
	{
		get
		{
			return  _instance;
		}
	}
	
	public bool isRoundEnd()
	{
		// Ten placements end a round. returnCard leaves the sum unchanged because it only moves a
		// point.
		return _valueScoreJ1 + _valueScoreJ2 == 10;
	}

	public bool isGameEnd()
	{
		int sumOne = 0;
		int sumTwo = 0;
		// Fewer than two decided rounds cannot give either side two wins.
		if (_roundDone < 2) {
			return false;
		}
		for (int i = 0; i < _roundDone; ++i) {
			if (_playerWin[i]) {
				sumOne++;
			} else {
				sumTwo++;
			}
			if (sumOne == 2 || sumTwo == 2) {
				return true;
			}
		}
		return false;
	}

	public bool playerWin() {
		int sum = 0;
		for (int i = 0; i < _roundDone; ++i) {
			if (_playerWin[i]) {
				sum++;
			}
		}
		// True when the player holds at least two of the recorded round wins.
		return sum > 1;
	}

	public void putCardJ1()
	{
		_valueScoreJ1++;
		commitNewScore();
	}

	public void putCardJ2()
	{
		_valueScoreJ2++;
		commitNewScore();
	}

	public void returnCard(bool J1)
	{
		_valueScoreJ1 += (J1 ? 1 : -1);
		_valueScoreJ2 += (J1 ? -1 : 1);
		commitNewScore();
	}

	public void roundFinished()
	{
		// A drawn round, such as 5 to 5, is not recorded and does not advance _roundDone.
		if (_valueScoreJ1 != _valueScoreJ2) {
			_playerWin[_roundDone] = (_valueScoreJ1 > _valueScoreJ2);
			_roundDone++;
		}


		// The achievement fires when the player holds all ten cards.
		if (_valueScoreJ1 == 10) {
			AchievementManager.perfectFight();
		}

		_valueScoreJ1 = 0;
		_valueScoreJ2 = 0;
		commitNewScore ();
		// _roundTotalDone counts finished rounds, draws included. It is reset to zero once more
		// than two rounds are decided.
		if (_roundDone > 2) {
			_roundTotalDone = 0;
		} else {
			++_roundTotalDone;
		}
	}

	public void commitNewScore() {
		// In the tutorial, the score texts and avatars are left untouched.
		if (RunTimeData.InTuto) {
			return ;
		}
		_textScoreJ1.GetComponent<tk2dTextMesh>().text = _valueScoreJ1.ToString();
		_textScoreJ2.GetComponent<tk2dTextMesh>().text = _valueScoreJ2.ToString();
		_textScoreJ1.GetComponent<tk2dTextMesh>().Commit ();
		_textScoreJ2.GetComponent<tk2dTextMesh>().Commit ();
		majImgPlayer ();
	}

	private void majImgPlayer () {
		// Equal counts give both avatars a neutral face. Otherwise the leader is happy and the
		// other is sad.
		if (_valueScoreJ1 == _valueScoreJ2) {
			_imgJ1.neutral ();
			_imgJ2.neutral ();
		} else {
			if (_valueScoreJ1 < _valueScoreJ2) {
				_imgJ1.sad ();
				_imgJ2.happy ();
			} else {
				_imgJ1.happy ();
				_imgJ2.sad ();
			}
		}
	}
}
