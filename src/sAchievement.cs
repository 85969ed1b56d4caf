/// <summary>
/// One achievement. val is its goal (the XML points); resolved is its progress, -2 once done.
/// rewardValue is a card id for CARD, an amount otherwise.
/// </summary>
public class sAchievement
{
	public enum eReward { CARD, COIN, TOKEN }

	public int id;
	public bool hidden;
	public string name;
	public string descr;
	public int val;
	public string gamecenterid;
	public eReward rewardType;
	public string rewardValue;
	public int resolved;
}
