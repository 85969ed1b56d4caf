/*
 * Computer player that picks its attitude once, when built: the tutorial script, OffensivePlus in
 * missions numbered 12 or more, otherwise Offensive. Every turn is delegated to that attitude.
 */
using UnityEngine;

public class IAPlayer : Player {

	private IAttitude _logic;

	public IAPlayer() : base() {
		if (RunTimeData.InTuto) {
			_logic = new TutoAttitude ();
		} else {
			_logic = RunTimeData.InMission && RunTimeData.NumMission >= 12 ? new OffensivePlus () : new Offensive ();
		}
	}
	
	public override bool Play() {
		return _logic.Play ();
	}

	public override bool ChooseConflict ()
	{
		_logic.ChooseConflict ();
		return true;
	}
}
