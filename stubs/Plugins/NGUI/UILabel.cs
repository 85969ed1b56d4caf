// Stand-in for NGUI's UILabel: keeps its text and effect colour.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = Color.black;
}
