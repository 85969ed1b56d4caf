// Stand-in for 2D Toolkit's tk2dBaseSprite: keeps colour, sprite id and flip; no art, so ids come from a shared name table.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	static readonly List<string> names = new List<string>();

	public Color color = Color.white;
	public int spriteId = -1;
	public bool FlipX;

	// Host view: the name of the sprite shown, or null.
	public string CurrentSpriteName { get { return spriteId >= 0 && spriteId < names.Count ? names[spriteId] : null; } }

	public int GetSpriteIdByName(string name)
	{
		return NameId(name);
	}

	internal static int NameId(string name)
	{
		int id = names.IndexOf(name);
		if (id < 0) { id = names.Count; names.Add(name); }
		return id;
	}
}
