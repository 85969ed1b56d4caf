// Stand-in for NGUI's UIInput: keeps the typed text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text = "";
}
