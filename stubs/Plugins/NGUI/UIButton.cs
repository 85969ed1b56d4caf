// Stand-in for NGUI's UIButton: keeps whether it is enabled.
public class UIButton : UIButtonColor
{
	public bool isEnabled = true;
}
