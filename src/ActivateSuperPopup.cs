/*
 * Marks a popup open in RunTimeData while this object is enabled, using InSuperPopup or InPopup as
 * SuperPopup chooses, and lets other scripts set the alpha of the two side sprites.
 */
using UnityEngine;

public class ActivateSuperPopup : MonoBehaviour {

    public bool SuperPopup = true;
    public tk2dSprite Left;
    public tk2dSprite Right;

    public void OnEnable()
    {
        if (SuperPopup)
            RunTimeData.InSuperPopup = true;
        else
            RunTimeData.InPopup = true;
    }

    public void OnDisable()
    {
        if (SuperPopup)
            RunTimeData.InSuperPopup = false;
        else
            RunTimeData.InPopup = false;
    }

    public void SetOpacity(float alpha)
    {
        Left.color = new Color(1, 1, 1, alpha);
        Right.color = new Color(1, 1, 1, alpha);
    }
}
