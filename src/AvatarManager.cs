/*
 * Shows a mascot face on the child Logo sprite. The player's avatar uses RunTimeData.Mascotte, and
 * an opponent avatar (_ia) picks a random other id. sad, happy and neutral switch the sprite by
 * name, adding a _bad, _good or _neutral suffix.
 */
using UnityEngine;

public class AvatarManager : MonoBehaviour
{
	private tk2dSprite _sprite;
	private string _name;
	/// <summary>
	/// Static, so every opponent avatar shares one name and the last Init wins.
	/// </summary>
	private static string _iaName;
	public bool _ia;

	public void Awake()
	{
		_sprite = transform.FindChild("Logo").GetComponent<tk2dSprite>();
	}
	/// <summary>
	/// Opponent avatars are not set up here and need Init to be called.
	/// </summary>
	private void Start() 
	{	
		if (!_ia)
		{
			Init();
		}
	}

	public void Init()
	{
		if (!_ia)
		{
			updateMascotteName(RunTimeData.Mascotte);
			neutral();
		}
		else
		{
			int id;
			// Draws from 0 to 7 and redraws while the id matches the player's mascot.
			do
			{
				id = Random.Range(0,8);
			} while(id == RunTimeData.Mascotte);
			updateMascotteName(id);
			neutral();
		}
	}

	private void updateMascotteName(int id)
	{
		switch (id)
		{
		// The default branch covers id 0 and any id outside 1 to 7.
		default :
			if (_ia)
			{
				_iaName = "muchi";
			}
			else
			{
				_name = "muchi";
			}
			break;
		case 1 :
			if (_ia)
			{
				_iaName = "naru";
			}
			else
			{
				_name = "naru";
			}
			break;
		case 2 :
			if (_ia)
			{
				_iaName = "poisson";
			}
			else
			{
				_name = "poisson";
			}
			break;
		case 3 :
			if (_ia)
			{
				_iaName = "kwac";
			}
			else
			{
				_name = "kwac";
			}
			break;
		case 4 :
			if (_ia)
			{
				_iaName = "koala";
			}
			else
			{
				_name = "koala";
			}
			break;
		case 5 :
			if (_ia)
			{
				_iaName = "chipo";
			}
			else
			{
				_name = "chipo";
			}
			break;
		case 6 :
			if (_ia)
			{
				_iaName = "ilumni";
			}
			else
			{
				_name = "ilumni";
			}
			break;
		case 7 :
			if (_ia)
			{
				_iaName = "munga";
			}
			else
			{
				_name = "munga";
			}
			break;
		}
	}

	public void sad()
	{
		if (_ia)
		{
			_sprite.spriteId = _sprite.GetSpriteIdByName(_iaName + "_bad");
		}
		else
		{
			_sprite.spriteId = _sprite.GetSpriteIdByName(_name + "_bad");
		}
	}

	public void happy()
	{
		if (_ia)
		{
			_sprite.spriteId = _sprite.GetSpriteIdByName(_iaName + "_good");
		}
		else
		{
			_sprite.spriteId = _sprite.GetSpriteIdByName(_name + "_good");
		}
	}

	public void neutral()
	{
		if (_ia)
		{
			_sprite.spriteId = _sprite.GetSpriteIdByName(_iaName + "_neutral");
		}
		else
		{
			_sprite.spriteId = _sprite.GetSpriteIdByName(_name + "_neutral");
		}
	}
}
