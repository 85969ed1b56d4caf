/*
 * A password-change popup that hides the Root1 object while open and sends the old and new
 * password fields to the server on OK. It closes on success or on Back; a failure shows the
 * server's message in the title.
 */
using UnityEngine;

public class PwPopup : MonoBehaviour {

    GameObject _old;
    GameObject _new;
    GameObject _submitGo;

    Transform _title;
    Button _back;
    GameObject _cam;
    GameObject _me;

    void Start()
    {
        RunTimeData.InPopup = true;

        _new = GameObject.Find("New");
        _old = GameObject.Find("Old");
        _title = transform.FindChild("Title");
        _submitGo = transform.FindChild("OK").gameObject;
        _back = transform.FindChild("Back_Button").GetComponent<Button>();
        _cam = GameObject.Find("Root1");
        _cam.SetActive(false);
	}

    /// <summary>
    /// Must be called with the object to destroy on close, because destroyBox removes that object
    /// and not this component's own.
    /// </summary>
    public void init(GameObject me)
    {
        _me = me;
    }

	void Update () 
    {
        string oldPassword = _old.GetComponent<UIInput>().text;
        string newPassword = _new.GetComponent<UIInput>().text;

	    if(_submitGo.GetComponent<Button>().Clicked())
        {
            // Sends the old password as "a" and the new one as "b", with the session ID in the
            // query string.
            SDNet.Instance.NormalRequest(GamePHP.Instance.MainUrl + "cpw/?PHPSESSID=" + RunTimeData.SessionID, onChange, new System.Collections.Generic.Dictionary<string, string>
                {
                    {"a",oldPassword},{"b",newPassword}
                }
            );
        }
        else if (_back.Clicked())
        {
            destroyBox();
        }
	}

    void onChange(SDNet.ReturnCode code, string res)
    {
        if (code == SDNet.ReturnCode.OK)
        {
            destroyBox();
        }
        else
        {
            _title.GetComponent<tk2dTextMesh>().text = res;
            _title.GetComponent<tk2dTextMesh>().Commit();
        }
    }

    void destroyBox()
    {
        RunTimeData.InPopup = false;
        _cam.SetActive(true);
        Destroy(_me);
    }
}
