using System;
using System.Collections.Generic;

/// <summary>
/// Draws random cards among those loaded from XML/Cards and returns their ids. The constructor
/// stores itself as the static Instance. UnityEngine.Random draws, so Random.seed repeats a run.
/// </summary>
public class CardManager
{
	private static CardManager _instance;
	private List<sCardData> _cards = new List<sCardData>();

	public static CardManager Instance
	{
		get { return _instance; }
	}

	public CardManager()
	{
		_instance = this;
	}

	public void addCard(sCardData card)
	{
		if (card != null)
			_cards.Add(card);
	}

	public int getRandomCommon() { return getRandom((int)sCardData.CardRarity.Common, false); }
	public int getRandomUncommon() { return getRandom((int)sCardData.CardRarity.UnCommon, false); }
	public int getRandomRare() { return getRandom((int)sCardData.CardRarity.Rare, false); }
	public int getRandomLegend() { return getRandom((int)sCardData.CardRarity.Legendary, false); }
	public int getRandomAzadar() { return getRandom((int)sCardData.CardRarity.Azadar, false); }
	public int getRandomCommonEx() { return getRandom((int)sCardData.CardRarity.Common, true); }
	public int getRandomUncommonEx() { return getRandom((int)sCardData.CardRarity.UnCommon, true); }
	public int getRandomRareEx() { return getRandom((int)sCardData.CardRarity.Rare, true); }
	public int getRandomLegendEx() { return getRandom((int)sCardData.CardRarity.Legendary, true); }
	public int getRandomAzadarEx() { return getRandom((int)sCardData.CardRarity.Azadar, true); }

	/// <summary>
	/// A card of rareness rarityA whose exclusive flag is exclusiveA, or of rarityB with
	/// exclusiveB; e.g. (Common, false, Common, true) is any common card.
	/// </summary>
	public int getRandomCard(int rarityA, bool exclusiveA, int rarityB, bool exclusiveB)
	{
		return pick(c => (c.rareness == rarityA && c.exclusive == exclusiveA) || (c.rareness == rarityB && c.exclusive == exclusiveB), c => c.rareness == rarityA || c.rareness == rarityB);
	}

	/// <summary>
	/// A card that can be played at that level (level_min not above it). An AI deck needs five
	/// different cards, so with fewer than five such cards any card may come.
	/// </summary>
	public int getRandomCardForThisLevel(int level)
	{
		List<sCardData> pool = _cards.FindAll(c => c.level_min <= level);
		if (pool.Count < 5)
			pool = _cards;
		return pool[UnityEngine.Random.Range(0, pool.Count)].id;
	}

	private int getRandom(int rareness, bool exclusive)
	{
		return pick(c => c.rareness == rareness && c.exclusive == exclusive, c => c.rareness == rareness);
	}

	/// <summary>
	/// Draws among the cards that match, else among those of the fallback, else among all.
	/// </summary>
	private int pick(Predicate<sCardData> match, Predicate<sCardData> fallback)
	{
		List<sCardData> pool = _cards.FindAll(match);
		if (pool.Count == 0)
			pool = _cards.FindAll(fallback);
		if (pool.Count == 0)
			pool = _cards;
		return pool[UnityEngine.Random.Range(0, pool.Count)].id;
	}
}
