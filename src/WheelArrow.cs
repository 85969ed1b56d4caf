/*
 * Records which reward the pointer touches. On entering a layer-8 trigger, it stores that
 * collider's name without "_trigger" in WheelSpin.LastBonusTriggered, e.g. "500_trigger" becomes
 * "500".
 */
using UnityEngine;

public class WheelArrow : MonoBehaviour 
{
	void OnTriggerEnter(Collider col) 
	{
		if (col.gameObject.layer == 8) 
		{
			WheelSpin.LastBonusTriggered = col.name.Replace("_trigger", string.Empty);
		}
	}
}
