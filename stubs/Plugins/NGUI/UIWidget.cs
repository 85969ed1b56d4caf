// Stand-in for NGUI's UIWidget: keeps colour and depth (no art to draw).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	public virtual void MakePixelPerfect()
	{
	}
}
