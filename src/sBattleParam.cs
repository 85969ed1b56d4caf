/// <summary>
/// The offline battle chosen in BattleParameters.
/// </summary>
public class sBattleParam
{
	public int lvlDeck;
	public int difficulty;
	/// <summary>
	/// 1 is the mode without the conflict roll.
	/// </summary>
	public int gameMod;
	/// <summary>
	/// The board theme, -1 for a random one.
	/// </summary>
	public int board = -1;
}
