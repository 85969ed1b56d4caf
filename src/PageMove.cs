using UnityEngine;

/// <summary>
/// Attach to a arrow to move the card page
/// </summary>
public class PageMove : Button
{
    public PageMove.eType _direction;

    protected override void ActivateButton()
    {
        CardsSelector.Instance.nextPage(_direction);
    }

    public enum eType : int
    {
        RIGHT = 0,
        LEFT = 1
    }
}
