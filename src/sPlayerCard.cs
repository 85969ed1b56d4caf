/// <summary>
/// An owned card: its definition, level, XP and number of copies.
/// </summary>
public class sPlayerCard
{
	public sCardData Card;
	public int Level;
	public int XP;
	public int Nb;
}
