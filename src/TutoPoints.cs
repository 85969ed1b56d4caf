 /*
  * Highlights one of six page dots based on this object's x position as a tutorial strip scrolls.
  * Pages are 1900 units wide, with thresholds at -950, -2850 and so on, so x = -3000 selects dot
  * 2. UpdateColor paints every dot white and the chosen one gold, and it runs only when the page
  * changes, which _index tracks.
  */
 using UnityEngine;

public class TutoPoints : MonoBehaviour
{
	public UISprite[] Points;
	/// <summary>
	/// Starts at -1 so the first Update always paints a dot.
	/// </summary>
	private int _index = -1;
	private static readonly Color _color = new Color32(255, 215, 0, 255);

	void Update() 
	{
		if (this.transform.localPosition.x > -950.0f)
		{
			if (_index != 0)
			{
				UpdateColor(0);
			}
		}
		else if (this.transform.localPosition.x > -2850.0f)
		{
			if (_index != 1)
			{
				UpdateColor(1);
			}
		}
		else if (this.transform.localPosition.x > -4750.0f)
		{
			if (_index != 2)
			{
				UpdateColor(2);
			}
		}
		else if (this.transform.localPosition.x > -6650.0f)
		{
			if (_index != 3)
			{
				UpdateColor(3);
			}
		}
		else if (this.transform.localPosition.x > -8550.0f)
		{
			if (_index != 4)
			{
				UpdateColor(4);
			}
		}
		else
		{
			if (_index != 5)
			{
				UpdateColor(5);
			}
		}
	}

	private void UpdateColor(int index)
	{
		Points[0].color = Color.white;
		Points[1].color = Color.white;
		Points[2].color = Color.white;
		Points[3].color = Color.white;
		Points[4].color = Color.white;
		Points[5].color = Color.white;

		Points[index].color = _color;

		_index = index;
	}
}
