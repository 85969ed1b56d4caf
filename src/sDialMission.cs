using System.Collections.Generic;

/// <summary>
/// One speaker's lines in a mission dialogue.
/// </summary>
public class sDialMission
{
	public string characterName;
	public string spriteName;
	public List<string> line;
}
