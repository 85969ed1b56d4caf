/*
 * Shows the save time stored under "cloudCardTick" as hour:minute:second day/month/year, or a
 * dashed placeholder when the key is absent. The label is French or English. UpdateSave reruns
 * Start to refresh it.
 */
using UnityEngine;
using System;

public class iCloudLastSave : MonoBehaviour
{
	private tk2dTextMesh _text;
	// Use this for initialization
	void Start ()
	{
        _text = GetComponent<tk2dTextMesh>();
        string text = "Last save: ";
        if (Application.systemLanguage == SystemLanguage.French)
            text = "Dernière sauvegarde: ";
		if(ShogiiCloudManager.Exists("cloudCardTick")) {
			string strParse = ShogiiCloudManager.GetString("cloudCardTick");
			// The stored string must be a DateTime tick count; long.Parse throws on non-numeric
			// text.
			long tick = long.Parse(strParse);
			DateTime myDate = new DateTime(tick);
			// The fields are not zero-padded, so 9:05:03 shows as "9:5:3".
			_text.text = string.Format(text + "{0}:{1}:{2} {3}/{4}/{5}", myDate.Hour,myDate.Minute,myDate.Second,myDate.Day,myDate.Month,myDate.Year);
			_text.Commit();
		} else {
			text += " --:--:-- --/--/--";
			_text.text = text;
			_text.Commit();
		}
	}

    public void UpdateSave()
    {
        Start();
    }
}
