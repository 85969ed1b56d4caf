/*
 * The base player: Play reports success and ChooseConflict reports false.
 */
using UnityEngine;

public class Player : IPlayer
{
	public Player() : base()
	{
	}

	public virtual bool Play()
    {
		return true;
    }

	public virtual bool ChooseConflict()
	{
		return false;
	}
}
