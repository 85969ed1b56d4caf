using System.Collections.Generic;

/// <summary>
/// One mission of XML/Missions. typeReward is "coin", "card" or "token"; nbReward is the number of
/// coins or tokens, or the card id.
/// </summary>
public class sMissionIndex
{
	public string name;
	public int block;
	public string title;
	public string description;
	public string typeReward;
	public string nbReward;
	public List<sStage> listStage;
}
