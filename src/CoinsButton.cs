/*
 * A coins button where only the GIFT type acts, opening ShogiWheel and recording the scene to
 * return to.
 */
using UnityEngine;

public class CoinsButton : Button {

	public enum eType{
		GIFT,
		BUY
	};
	public eType _type;

	protected override void ActivateButton()
	{
		if(_type == eType.GIFT)
		{
			ShogiWheelBackButton.LastScene = Application.loadedLevelName;
			RunTimeData.LoadLevel("ShogiWheel");
		}
	}
}
