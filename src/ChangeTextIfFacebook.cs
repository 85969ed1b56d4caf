using UnityEngine;

/// <summary>
/// Change text scene if facebook
/// </summary>
public class ChangeTextIfFacebook : MonoBehaviour
{
    public string _newText;

    void Start()
    {
        if (FacebookCombo.isSessionValid())
        {
            this.GetComponent<UILabel>().text = _newText;
        }
    }
}
