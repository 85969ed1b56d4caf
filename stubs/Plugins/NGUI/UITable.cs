// Stand-in for NGUI 2's UITable: lays its active children out in a column (or columns) of fixed cells.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 1;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	// Read from the hierarchy each time, so what callers add to it is ignored.
	public List<Transform> children { get { return UIGrid.ActiveChildren(transform); } }

	public void Reposition()
	{
		UIGrid.Lay(children, columns, cellWidth, cellHeight);
	}

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}
}
