using System.Collections.Generic;

/// <summary>
/// One mission phase: the AI's 5 card ids, the board theme, the predefined 4x4 board (Slot.eStatus
/// values) and the dialogues before and after it.
/// </summary>
public class sMissionDetails
{
	public int id;
	public int[] IAdeck;
	public int idResource;
	public int[,] board;
	public bool boardPredef;
	public List<sDialMission> dialStart;
	public List<sDialMission> dialEnd;
}
