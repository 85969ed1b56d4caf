/*
 * On activation, despawns the object tagged Popup back into the Popup pool.
 */
using UnityEngine;

public class PopupBackButton : Button
{
    #region Public or overriden methods
    protected override void ActivateButton()
    {
        PoolManager.Pools["Popup"].Despawn(GameObject.FindGameObjectWithTag("Popup").transform);
    }
    #endregion
}
