/*
 * Turns a multiplayer fight count into a rank, using a table of seven thresholds loaded lazily on
 * first access.
 */
using UnityEngine;

public static class RankManager
{
	public enum eRank{ NOVICE,VETERAN};
	static int[] _nbFightNeeded;
	static string[] _rankName;
	static int[] NbFightNeeded
	{
		get
		{
			// Reading NbFightNeeded in each loop fills both arrays before _rankName is used.
			if(!_dataInit)
			{
				initData();
			}
			return _nbFightNeeded;
		}
	}
	static bool _dataInit = false;

	static void initData()
	{
		_dataInit = true;
		_nbFightNeeded = new int[]{0,50,125,225,375,575,825};
		_rankName = new string[]{"Novice","Veteran","Strategist","Challenger","Master","Champion","Legend"};
	}

	public static string getTitle(int nbFightMulti)
	{
		for(int i = 0; i < NbFightNeeded.Length;++i)
		{
			// Example: 100 fights gives 125 at index 2 as the first threshold above, so the title
			// is Veteran. getNextTitle gives Strategist and getNbFightForNextRank gives 125.
			if(_nbFightNeeded[i] > nbFightMulti)
			{
				return _rankName[i-1];
			}
		}
		// 825 fights or more matches no threshold, so the result is Legend.
		return _rankName[_rankName.Length-1];
	}
	public static  string getNextTitle(int nbFightMulti)
	{
		for(int i = 0; i < NbFightNeeded.Length;++i)
		{
			if(_nbFightNeeded[i] > nbFightMulti)
			{
				return _rankName[i];
			}
		}
		return _rankName[_rankName.Length-1];
	}

	/// <summary>
	/// Returns 0 once the top rank is reached (RankingDisplay then shows a full bar).
	/// </summary>
	public static int getNbFightForNextRank(int nbFightMulti)
	{
		for(int i = 0; i < NbFightNeeded.Length;++i)
		{
			if(_nbFightNeeded[i] > nbFightMulti)
			{
				return _nbFightNeeded[i];
			}
		}
		return 0;
	}

}



public class DisplayRank : MonoBehaviour {
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
