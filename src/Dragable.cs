/*
 * A Button that follows the mouse while pressed. Subclasses react through the empty
 * mouseDownProcess, mouseUpProcess and otherCardProcess hooks. Pressing starts a drag, myUpdate
 * moves the object each frame, and releasing ends it. An optional x limit holds the object still
 * until the pointer first moves left of that mark.
 */
using UnityEngine;

public class Dragable : Button {
	
	bool _dragInProcess;
	
	public bool _needXMiniForMove;
	public int _xMiniForMove;
	bool _xMiniDone;
	
	public bool _otherCard;
	public bool DragInProcess{
		set{
			_dragInProcess = value;
		}
		get{
			return _dragInProcess;
		}
	}
	
	protected override void Start () 
	{
		base.Start();
	
		_dragInProcess = false;
	
		_dragButton = true;
	}
	
	protected override void mouseDown()
	{
		if(IsMouseOver())
		{
			// Cards marked _otherCard never drag and only run their hook.
			if(_otherCard)
			{
				otherCardProcess();
			}
			else
			{

                // In the Game scene, dragging is blocked outside the player's turn.
                if (Application.loadedLevelName.Equals("Game") && !Game.playerTurn)
                    return;
                
                _xMiniDone = false;
				_dragInProcess = true;
				mouseDownProcess();
			}
		}
	}
	
	protected override void mouseUp()
	{
		if(_dragInProcess)
		{
			_dragInProcess = false;
			mouseUpProcess();
		}
	}
	
	protected override void myUpdate()
	{
		if(_dragInProcess)
		{
			if(_needXMiniForMove && !_xMiniDone)
			{
				// The object stays in place until the mouse x is at or left of the adapted limit.
				// After that, _xMiniDone lets it follow freely until the next press.
				if(Input.mousePosition.x > Entity.adaptPosition(_xMiniForMove,0,0).x)
				{
					return;
				}
			}
			_xMiniDone = true;
			gameObject.transform.position = new Vector3(Input.mousePosition.x,Input.mousePosition.y,gameObject.transform.position.z);
		}
	}
	
	protected virtual void mouseDownProcess()
	{
		
	}
	
	protected virtual void mouseUpProcess()
	{
		
	}
	
	protected virtual void otherCardProcess()
	{
		
	}
	
	/// <summary>
	/// Replaces only the first deck entry with that id.
	/// </summary>
	protected void modifyRunTimeData(int _idCard,sPlayerCard newCard)
	{
		int index = 0;
		foreach(sCardData card in RunTimeData.PlayerDeck)
		{
			if(card.id == _idCard)
			{
				RunTimeData.PlayerDeck[index] = newCard.Card;
				break;
			}
			index++;
		}
	}
}
