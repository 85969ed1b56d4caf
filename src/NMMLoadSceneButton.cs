/*
 * On click, loads the scene named in the inspector.
 */
using UnityEngine;

public class NMMLoadSceneButton : MonoBehaviour
{
	public string Scene;
	
	void OnClick()
	{
		RunTimeData.LoadLevel(Scene);
	}
}
