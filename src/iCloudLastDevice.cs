/*
 * Shows the stored last device name, in French or English. The name is read only when the
 * "cloudCardTick" key exists; otherwise a blank placeholder is shown. UpdateSave reruns Start to
 * refresh the text.
 */
using UnityEngine;

public class iCloudLastDevice : MonoBehaviour
{
	private tk2dTextMesh _text;
	// Use this for initialization
	void Start ()
	{
        _text = GetComponent<tk2dTextMesh>();
        string text = "Last device used: ";
        if (Application.systemLanguage == SystemLanguage.French)
            text = "Dernier appareil: ";
		if(ShogiiCloudManager.Exists("cloudCardTick")) {
			_text.text = text + ShogiiCloudManager.GetString("lastDeviceName");
			_text.Commit();
		} else {
			text += "_____";
			_text.text = text;
			_text.Commit();
		}
	}

    public void UpdateSave()
    {
        Start();
    }
}
