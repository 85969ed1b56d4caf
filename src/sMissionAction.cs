using System.Collections.Generic;

/// <summary>
/// What each phase of a mission plays, from XML/MissionAction.
/// </summary>
public class sMissionAction
{
	public int id;
	public List<sMissionDetails> phases;
}
