using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings pop-out of the main menu: whether it is hidden and the buttons it shows.
/// </summary>
public class sSettings
{
	public bool hidden;
	public List<GameObject> itemList;
}
