// Stand-in for NGUI's UIButtonColor: keeps the button colours and tween target.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
}
