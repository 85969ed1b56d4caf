/*
 * Panel that shows the selected player card. Start caches the child text and sprite components and
 * hides every child. Update polls RunTimeData.NewPlayerCardSelect, clears the flag, unhides the
 * children the first time and fills the fields from RunTimeData.PlayerCard and the LeftPanel
 * helpers. The panel is hidden until the first selection and stays visible afterwards.
 */
using UnityEngine;

public class inGameCardDisplayer : MonoBehaviour
{
    #region private
    private tk2dSprite _elem;
    private tk2dSprite _exclu;
    private tk2dTextMesh _levelVal;
    private tk2dTextMesh _name;
    private tk2dTextMesh _price;
    private tk2dTextMesh _rareness;
    private tk2dTextMesh _type;
    #endregion

    void Start()
    {
        // The children must carry these exact names; otherwise FindChild returns null and
        // GetComponent throws.
        _elem = transform.FindChild("Elem").GetComponent<tk2dSprite>();
        _exclu = transform.FindChild("Exclu").GetComponent<tk2dSprite>();
        _levelVal = transform.FindChild("levelValue").GetComponent<tk2dTextMesh>();
        _name = transform.FindChild("Name").GetComponent<tk2dTextMesh>();
        _price = transform.FindChild("Price").GetComponent<tk2dTextMesh>();
        _rareness = transform.FindChild("Rareness").GetComponent<tk2dTextMesh>();
        _type = transform.FindChild("Type").GetComponent<tk2dTextMesh>();

        activeChildren(false);
    }

    void Update()
    {
        if (RunTimeData.NewPlayerCardSelect)
        {
            // The flag is cleared before the panel is filled, so each new selection redraws the
            // panel once.
            RunTimeData.NewPlayerCardSelect = false;
            if (!isChildrenActivate())
                activeChildren(true);
            setDataOnPanel();
        }
    }

    private void activeChildren(bool val)
    {
        for (int i = 0, count = transform.childCount; i < count; i++)
        {
            // Every direct child must have a renderer, or this loop throws.
            transform.GetChild(i).renderer.enabled = val;
        }
    }

    private bool isChildrenActivate()
    {
        // Only the first child is checked; this works because activeChildren always switches all
        // children together.
        return transform.GetChild(0).renderer.enabled;
    }

    private void setDataOnPanel()
    {
        _name.text = RunTimeData.PlayerCard.Card.name;
        _name.Commit();

        _price.text = RunTimeData.PlayerCard.Card.val.ToString();
        _price.Commit();

        _levelVal.text = RunTimeData.PlayerCard.Level.ToString();
        _levelVal.Commit();

        _rareness.text = LeftPanel.getRarenessString();
        _rareness.Commit();

        _type.text = LeftPanel.getTypeString();
        _type.Commit();

        _exclu.spriteId = _exclu.GetSpriteIdByName(RunTimeData.PlayerCard.Card.exclusive ? "Exclusive ON" : "Exclusive OFF");
        // The element sprite name is looked up in _exclu's sprite collection, so that collection
        // must contain the element sprites.
        _elem.spriteId = _exclu.GetSpriteIdByName(LeftPanel.getSpriteIdOfElem());
    }
}
