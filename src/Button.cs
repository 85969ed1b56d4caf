/*
 * A clickable sprite polled every frame in Update. Input is ignored while a popup or super popup
 * is open, unless the matching flag is set. While the left button is held over the bounds, the
 * sprite is tinted gray. Releasing over the bounds calls ActivateButton and plays the "Menu"
 * sound. Subclasses get the mouseDown and mouseUp hooks, and drag buttons receive them wherever
 * the pointer is. The color setter keeps gray at half brightness.
 */
using UnityEngine;

public class Button : Entity {
    public bool _clicable = false;
    //the button reagit even when there is a popup
    public bool _popupButton = false;
    //the button reagit even when there is a superpopup
    public bool _superPopupButton = false;
    protected bool _isClicked = false;
    private bool _dark;

    private Color _color;
    public Color color {
        get {
            return _color;
        }
        set {
            _color = value;
            // Each channel is halved. For example, (1, 0.8, 0.4) gives (0.5, 0.4, 0.2). The
            // three-argument Color constructor sets alpha to 1, whatever alpha color had.
            _gray = new Color(_color.r / 2, _color.g / 2, _color.b / 2);
        }
    }

    private Color _gray;
    public Color gray {
        get {
            return _gray;
        }
    }

    //for trap and Items
    private void Awake() {
        // The sprite's starting color becomes the normal color, and its gray is derived from it.
        if(GetComponent<tk2dSprite>() != null) {
            setColor(GetComponent<tk2dSprite>().color);
        }
    }

    private bool _darken;

    protected bool _dragButton = false;

    protected override void Update() {
        // The super popup check comes first. A button with only _popupButton set is therefore
        // still blocked while a super popup is open.
        if(RunTimeData.InSuperPopup && !_superPopupButton) {
            return;
        }else if(RunTimeData.InPopup && !_popupButton) {
            return;
        }

        if(_clicable) {
            myUpdate();

            bool isMouseOver = IsMouseOver();
            if(!_dragButton) {
                // Darkens while pressed over the button. It goes back to normal once the button is
                // released after a press, or when the pointer leaves.
                if(!_isClicked && (Input.GetMouseButton(0) && isMouseOver)) {
                    DarkenButton(true);
                } else if(_darken && ((_isClicked && !Input.GetMouseButton(0)) || !isMouseOver)) {
                    DarkenButton(false);
                }

                // Activation only requires the release to happen inside the bounds. The press may
                // have started elsewhere.
                if(Input.GetMouseButtonUp(0) && isMouseOver) {
                    ActivateButton();
                    SoundManager.Instance.playSFX("Menu");
                }

                if (isMouseOver) {
                    if (Input.GetMouseButtonDown(0)) {
                        mouseDown();
                    } else if(Input.GetMouseButtonUp(0)) {
                        mouseUp();
                    }
                }
            } else {
                // Drag buttons get mouseDown and mouseUp anywhere on screen and never call
                // ActivateButton.
                if(Input.GetMouseButtonDown(0)) {
                    mouseDown();
                } else if(Input.GetMouseButtonUp(0)) {
                    mouseUp();
                }
            }
        } else if(Application.loadedLevelName == "Items"){
            if(Clicked()) {
                mouseDown();
            }
        }
    }

    public void setColor(Color ncolor) {
        if(GetComponent<tk2dSprite>() != null) {
            color = ncolor;
            GetComponent<tk2dSprite>().color = color;
        }
    }

    /// <summary>
    /// Sets both _darken and _isClicked to the argument. When _dark is set, the sprite stays gray
    /// either way.
    /// </summary>
    private void DarkenButton(bool enabled) {
        _darken = enabled;
        _isClicked = enabled;
        if(_isClicked || _dark) {
            GetComponent<tk2dSprite>().color = gray;
        } else {
            GetComponent<tk2dSprite>().color = color;
        }
    }

    //Fonction to enable or disable permanently the button gray color
    public void ForceDarken(bool enable) {
        _dark = enable;
        DarkenButton(_isClicked);
    }

    public bool IsMouseOver() {
        // Compares Input.mousePosition, which is in screen pixels, with the renderer's world-space
        // bounds. Every edge is inclusive.
        Vector3 min = renderer.bounds.min;
        Vector3 max = renderer.bounds.max;
        if(Input.mousePosition.x >= min.x && Input.mousePosition.x <= max.x &&
           Input.mousePosition.y >= min.y && Input.mousePosition.y <= max.y) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same bounds test as IsMouseOver, but returns true only on the frame the left button
    /// is released.
    /// </summary>
    public bool Clicked() {
        Vector3 min = renderer.bounds.min;
        Vector3 max = renderer.bounds.max;
        if(Input.GetMouseButtonUp(0)) {
            if(Input.mousePosition.x >= min.x &&
              Input.mousePosition.x <= max.x &&
              Input.mousePosition.y >= min.y &&
              Input.mousePosition.y <= max.y) {
                  return true;
              }
              }

        return false;
    }

    protected virtual void myUpdate() {

    }

    protected virtual void ActivateButton() {

    }

    protected virtual void mouseDown() {

    }

    /// <summary>
    /// On release, the sprite shows gray if it is forced dark and its normal color otherwise.
    /// </summary>
    protected virtual void mouseUp() {
        GetComponent<tk2dSprite>().color = _dark ? gray : color;
    }
}
