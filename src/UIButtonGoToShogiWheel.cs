/*
 * On click, stores the scene to return to, which is PreviousLevel when it is set and the current
 * scene otherwise, then loads ShogiWheel.
 */
using UnityEngine;

public class UIButtonGoToShogiWheel : MonoBehaviour {
  public string PreviousLevel = null;

	private void OnClick () {
    Debug.Log("CLICK");
    if (PreviousLevel == null || PreviousLevel == string.Empty)
    {
      ShogiWheelBackButton.LastScene = Application.loadedLevelName;
    }
    else
    {
      ShogiWheelBackButton.LastScene = PreviousLevel;
    }
    RunTimeData.LoadLevel("ShogiWheel");
	}
}
