/*
 * The human player. Play succeeds once per card placed, because the Played flag set on drop is
 * consumed and cleared here.
 */
using UnityEngine;

public class RealPlayer : Player {
	
	private bool _played;
	
	public RealPlayer() : base() {
	}
	
	public bool Played {
		get { return _played; }
		set { _played = value; }
	}
	
	public override bool Play() {
		if (_played) {
			_played = false;
			return true;
		}
		return false;
	}
	
	public override bool ChooseConflict ()
	{
		return ConflictManager.Instance.playerChose ? true : false;
	}
}
