using UnityEngine;

public class ZeroLoader : MonoBehaviour
{
    private void Awake ()
    {
		// Frees unused assets, then loads the level named in RunTimeData.LevelToLoad.
		Resources.UnloadUnusedAssets();
        Application.LoadLevel(RunTimeData.LevelToLoad);
    }
}
