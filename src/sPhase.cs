/// <summary>
/// One queued step of the battle animation.
/// </summary>
public class sPhase
{
	public enum eType { FIGHT, RETURN, COMBO, NICE, DESTRU }

	public Slot slot;
	public Slot otherSlot;
	public string animationName;
	public eType type;
	public bool conflict;
	public bool loose;
	/// <summary>
	/// 1, 0 or -1.
	/// </summary>
	public int elemUsed;
	public bool combo;
	/// <summary>
	/// The attacking direction, 0 to 7.
	/// </summary>
	public int arrowAttack;
}
