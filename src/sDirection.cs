/// <summary>
/// One of a card's 8 directions. Index i runs clockwise from (-1,0); the opposite one is (i+4)%8.
/// </summary>
public struct sDirection
{
	public int id;
	public bool attack;
	public bool attackPlus;
}
