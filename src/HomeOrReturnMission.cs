/*
 * A button with two roles. In home mode a click loads the main menu. In return mode it reactivates
 * the book grid and start panel, hides the mission panel, removes the mission buttons and switches
 * back to home mode.
 */
using UnityEngine;

public class HomeOrReturnMission : MonoBehaviour 
{
	public GameObject _startPanel;
	public GameObject _missionPanel;

	public InstantiateBook _bookInitializator;

	public Transform _grid;

	private bool	_home = true;

	public bool		Home
	{
		get { return _home; }
		set
		{
			_home = value;
			if (_home)
				transform.FindChild("logo").GetComponent<UISprite>().spriteName = "symbole_home_generique";
			else
				transform.FindChild("logo").GetComponent<UISprite>().spriteName = "symvole_retour_generique";
		}
	}

	void		OnClick()
	{
		if (_home)
		{
			RunTimeData.LoadLevel("NewMainMenu");
		}
		else
		{
			for (int i = 0; i < _grid.childCount; ++i)
				_grid.GetChild(i).gameObject.SetActive(true);

			_startPanel.SetActive(true);
			_missionPanel.SetActive(false);

			_bookInitializator.destroyButtons();

			// Goes through the Home setter, not the field, so the logo sprite is swapped back as
			// well.
			Home = true;
		}
	}
}
