// Stand-in for 2D Toolkit's tk2dTextMesh: keeps text, colour and maxChars; Commit shows the text.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public int maxChars = 256;

	// Host view: the text as last committed, cut to maxChars.
	public string ShownText { get; private set; }

	public void Commit()
	{
		ShownText = text != null && text.Length > maxChars ? text.Substring(0, maxChars) : text;
	}
}
