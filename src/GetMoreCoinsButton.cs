/*
 * Spawns GetMoreCoinsPopup from the "Popup" pool and sets its local position to z -7.
 */
using UnityEngine;

public class GetMoreCoinsButton : Button 
{
	protected override void ActivateButton ()
	{
		base.ActivateButton ();
        PoolManager.Pools["Popup"].Spawn(PoolManager.Pools["Popup"].prefabs["GetMoreCoinsPopup"]).localPosition = new Vector3(0, 0, -7);
	}
}
