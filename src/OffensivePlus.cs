/*
 * An Offensive variant that holds back the highest-attack card among deck entries 0 to 4 by
 * flagging it in _playedCards. It releases that card once getNbCardLeft drops below three.
 */
using UnityEngine;

public class OffensivePlus : Offensive {

	private int _cardToKeep;
	private bool _isCardUnlocked;

	public OffensivePlus(): base() {
	}

	public override void createDeck() {
		base.createDeck ();
		getMaxAttackCard ();
	}

	private void getMaxAttackCard() {
		// _cardToKeep starts at 0. A strict comparison means the earliest card wins a tie.
		for (int i = 1; i < 5; ++i) {
			if (_deck [i].attack > _deck [_cardToKeep].attack) {
				_cardToKeep = i;
			}
		}
		_playedCards [_cardToKeep] = true;
	}

	public override bool Play() {
		if (! base.Play ()) {
			return false;
		}
		if (! _isCardUnlocked && getNbCardLeft () < 3) {
			_isCardUnlocked = true;
			_playedCards [_cardToKeep] = false;
		}
		return true;
	}
}
