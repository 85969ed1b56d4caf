/*
 * On Awake, replaces the tk2dTextMesh text with the french string under a French system language.
 * Commit runs in every language, so the existing text is also applied.
 */
using UnityEngine;

public class LocalizeText : MonoBehaviour
{
    public string french;

    // Use this for initialization
    private void Awake()
    {
        tk2dTextMesh textDisplay = transform.GetComponent<tk2dTextMesh>();

        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                textDisplay.text = french;
                break;
            default:
                break;
        }
        textDisplay.Commit();
    }
}
