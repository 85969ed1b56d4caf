/*
 * A vertically scrolling list of tabs, dragged with the mouse, that can open one tab into a big
 * detail view. Start creates a tab manager suited to the scene and caches its tab array and count.
 * Update either starts a drag, continues it, or ends it. Clicking a tab's Unzip locks the slider
 * and opens the big tab. While locked, clicks go to the manager, and unlock when it reports the
 * big tab closed.
 */
using UnityEngine;

public class Slider : Entity 
{
	public enum			eSliderType
	{
		MISSIONS,
		ACHIEVEMENT,
	}

	public eSliderType	_scene;

	/// <summary>
	/// Set at the end of Start, so Instance is null until this slider has started.
	/// </summary>
	private static		Slider _instance;
	private GameObject[]	_onglet;
	private GameObject		_bigOnglet;
	private IOngletManager _ongletManager;
	private bool			_inScrolling;
	private float			_currentPixelMove;
	private Vector3			_sliderPosition;
	private Vector3			_saveOldPosition;
	private bool			_lock;
	private	int				_nbOnglet;

	//Accessor
	public static Slider Instance
	{
		get
		{
			return _instance;
		}
	}

	public IOngletManager		Onglet_Manager
	{
		get
		{
			return _ongletManager;
		}
	}

	//Methodes
	public void					majSlider()
	{
		// Reloads the tab array and count from the manager and zeroes the scroll offset; tab
		// positions are not moved.
		_currentPixelMove = 0.0f;
		_nbOnglet = _ongletManager.ActiveOnglet();
		_onglet = _ongletManager.Onglets();
	}

	//Inherited Method
	protected override void		Start()
	{
		// Only y is used: inSlider counts the pointer as inside when its screen y exceeds this
		// adapted 125.
		_sliderPosition = Entity.adaptPosition(0.0f, 125.0f, 0.0f);
		_saveOldPosition = new Vector3(0.0f, 0.0f, 0.0f);
		_bigOnglet = GameObject.Find("BigOnglet");
		if (_scene == eSliderType.MISSIONS)
			_ongletManager = new OngletManager(_bigOnglet);
		else
			_ongletManager = new AchievementOngletManager(_bigOnglet);

		_onglet = _ongletManager.Onglets();
		_nbOnglet = _ongletManager.ActiveOnglet();

		_ongletManager.hideBigOnglet(true);
		_instance = this;
	}

	protected override void		Update()
	{
		if (_inScrolling == true)
		{
			if (Input.GetMouseButtonUp(0) == true || inSlider() == false)
				mouseUp();
			else
				moveSlider();
		}
		else if (Input.GetMouseButtonDown(0) == true)
			mouseDown();
	}

	//Private Method
	private void				mouseDown()
	{
		// While locked, a big tab is open, so clicks go to it instead of scrolling.
		if (_lock == false)
		{
			if (ongletClicked() == true)
				return ;

			if (inSlider() == true)
			{
				_inScrolling = true;
				_saveOldPosition = Input.mousePosition;
			}
		}
		else
			bigOngletClicked();
	}

	private void				launchScrolling()
	{
		if (inSlider() == true)
		{
			_inScrolling = true;
			_saveOldPosition = Input.mousePosition;
		}
	}

	private void				moveSlider()
	{
		float	newMove;

		newMove = Input.mousePosition.y - _saveOldPosition.y;
		// Upward drags apply only while the last tab's child 0 is below y 150. Downward drags
		// apply only while the offset is positive. An offset of 40 with a drag of -60 still
		// applies fully, leaving -20.
		if ((newMove > 0.0f && _onglet[_ongletManager.ActiveOnglet() - 1].transform.FindChild("0").position.y < 150)
			|| (newMove < 0.0f && _currentPixelMove > 0.0f))
		{
			for (int i = 0; i < _nbOnglet; i++)
			{
				_onglet[i].transform.position += new Vector3(0.0f, newMove, 0.0f);
			}
			_currentPixelMove += newMove;
		}
		_saveOldPosition = Input.mousePosition;
	}

	private bool				ongletClicked()
	{
		for (int i = 0; i < _nbOnglet; i++)
		{
			// Opening a tab locks the slider and takes the click, so it does not start scrolling.
			if (_onglet[i].transform.FindChild("Unzip").GetComponent<Button>().IsMouseOver() == true)
			{
				lockSlider(true);
				_ongletManager.hideOnglet(true);
				_ongletManager.hideBigOnglet(false);
				_ongletManager.setBigOngletData(i);
				return (true);
			}
		}
		return (false);
	}

	private void				bigOngletClicked()
	{
		if (_ongletManager.bigOngletClicked() == true)
			lockSlider(false);
	}

	public void					lockSlider(bool val)
	{
		_lock = val;
	}

	private bool				inSlider()
	{
		return (Input.mousePosition.y > _sliderPosition.y);
	}
	
	private void				mouseUp()
	{
		_inScrolling = false;
	}
}
