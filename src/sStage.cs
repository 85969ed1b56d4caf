/// <summary>
/// One stage of a mission.
/// </summary>
public class sStage
{
	public int id;
	public int block;
	public string title;
}
