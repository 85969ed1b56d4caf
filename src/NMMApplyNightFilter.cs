/*
 * At start, tints this object's UISprite with NightBlue when NMMTouchToStart.IsNight is set.
 */
using UnityEngine;

public class NMMApplyNightFilter : MonoBehaviour 
{
	void Start () 
	{
		if (NMMTouchToStart.IsNight)
		{
			gameObject.GetComponent<UISprite>().color = NMMTouchToStart.NightBlue;
		}
	}
}
