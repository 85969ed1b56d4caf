/// <summary>
/// One card as defined in XML/Cards. RunTimeData.CardData shares it by reference, so callers clone
/// it before changing its stats.
/// </summary>
public class sCardData
{
	/// <summary>
	/// The rareness codes, 0 to 4.
	/// </summary>
	public enum CardRarity { Common, UnCommon, Rare, Legendary, Azadar }

	public int id;
	public string name;
	public int id_mergeable;
	public int id_mergeable_special;
	public int id_result;
	public int id_result_special;
	public int id_evolution;
	public int attack;
	public int defense;
	public int type;
	public int elem;
	public int elem_type;
	public string anime;
	public string animElem;
	public int level_min;
	public int level_max;
	public int rareness;
	public bool exclusive;
	public bool salable;
	public bool special;
	public int val;
	public sDirection[] directions;

	/// <summary>
	/// Must run before the directions are filled.
	/// </summary>
	public void Init()
	{
		directions = new sDirection[8];
	}

	/// <summary>
	/// Shares the directions with the original: only the stats may be changed on the copy.
	/// </summary>
	public sCardData Clone()
	{
		return (sCardData)MemberwiseClone();
	}

	public sCardData CloneAll()
	{
		sCardData card = Clone();
		card.directions = (sDirection[])directions.Clone();
		return card;
	}
}
