using System.Collections.Generic;

/// <summary>
/// One tutorial phase of XML/Tutorial: its steps in order, with the data of each kind of step in
/// its own list, the player's 5 card ids and the 4x4 board.
/// </summary>
public class sTuto
{
	public enum eAction { SCREENSCLEAR, DIAL, IAPUT, PLAYERPUT }

	public int id;
	public List<eAction> action;
	public List<List<string>> dial;
	/// <summary>
	/// "x y card" strings, as are those of playerPut.
	/// </summary>
	public List<string> IAPut;
	public List<string> playerPut;
	public int[] card;
	public int[,] board;
}
