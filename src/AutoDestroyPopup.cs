/*
 * Shows a popup text for Duration seconds, then fades it together with the SuperPopupBase
 * backdrop, and finally destroys both the backdrop and this object's parent.
 */
using UnityEngine;

public class AutoDestroyPopup : MonoBehaviour
{
    ActivateSuperPopup _base = null;
    public float Duration = 1.0f;
    private float _timer = 0.0f;
    private float _alpha = 1;
    tk2dTextMesh _text;
    
	void Start () {
        _base = GameObject.FindGameObjectWithTag("SuperPopupBase").GetComponent<ActivateSuperPopup>();
        _text = GetComponent<tk2dTextMesh>();
	}

    void OnEnable()
    {
        // On the first activation OnEnable runs before Start, so both references are still null
        // and this reset applies only when the popup is enabled again.
        if(_base != null && _text != null)
        {
            _timer = 0;
            _alpha = 1;
            _base.SetOpacity(_alpha);
            _text.color = new Color(1, 1, 1, _alpha);
            _text.Commit();
        }
    }
	
	void Update () {
        if (!enabled)
            return;

        if (_timer < Duration)
            _timer += Time.deltaTime;
        else
        {
            // Alpha drops by 4 per second, so with Duration 1 the popup is fully transparent about
            // 0.25 s after the hold ends.
            _alpha -= Time.deltaTime * 4.0f;
            if (_base != null)
                _base.SetOpacity(_alpha);
            _text.color = new Color(1, 1, 1, _alpha);
            _text.Commit();

            if(_alpha <= 0)
            {
                Destroy(_base.gameObject);
                Destroy(transform.parent.gameObject);
            }
        }
	}
}
