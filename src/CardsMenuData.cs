/*
 * Static storage for one selected card value and a flag, both kept for the whole run and never
 * reset here; the flag starts false.
 */
using UnityEngine;

public static class CardsMenuData
{
  private static sCardData _selected;
  public static sCardData Selected
  {
    get { return _selected; }
    set { _selected = value; }
  }

  private static bool _newSelection = false;
  public static bool NewSelection
  {
    get { return _newSelection; }
    set { _newSelection = value; }
  }
}
