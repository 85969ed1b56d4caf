// Stand-in for NGUI's UIGrid: lays its active children out in rows of fixed cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		Lay(ActiveChildren(transform), maxPerLine, cellWidth, cellHeight);
	}

	// Item i goes to column i % perLine, row i / perLine (perLine 0: one row).
	internal static void Lay(List<Transform> items, int perLine, float width, float height)
	{
		int n = perLine > 0 ? perLine : int.MaxValue;
		for (int i = 0; i < items.Count; i++)
			items[i].localPosition = new Vector3(i % n * width, -(i / n) * height, items[i].localPosition.z);
	}

	internal static List<Transform> ActiveChildren(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in parent)
			if (t.gameObject.activeSelf)
				list.Add(t);
		return list;
	}
}
