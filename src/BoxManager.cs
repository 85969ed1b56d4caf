/*
 * Finds a named box with BoxLeft and BoxRight children, starts it hidden, and refreshes subclass
 * data through setDataBox on each ShowBox.
 */
using UnityEngine;

public class BoxManager
{
	protected GameObject _myBox;
	protected Transform[] _boxSprite;

	public BoxManager(string gameObjectName)
	{
		_myBox = GameObject.Find(gameObjectName);
		_boxSprite = new Transform[2];
		_boxSprite[0] = _myBox.transform.FindChild("BoxLeft").transform;
		_boxSprite[1] = _myBox.transform.FindChild("BoxRight").transform;
		ShowBox(false);
	}

	public void ShowBox(bool val)
	{
		_myBox.SetActive(val);
		setDataBox();
	}

	protected virtual void setDataBox()
	{
	}
}
