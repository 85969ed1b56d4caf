using UnityEngine;

/// <summary>
/// The first object of the game: loads the data and the save, keeps the persistent singletons,
/// then opens the main menu.
/// </summary>
public class Loader : MonoBehaviour
{
	private void Awake()
	{
		RunTimeData.Init();
		// ProductsManager must exist before the XML, whose product list it receives; the cards must
		// be loaded before the save, whose deck and collection refer to them.
		ILoader[] loaders = { new XMLLoader(), new SaveManager(), RunTimeData.ProductsManager };
		foreach (ILoader loader in loaders)
		{
			loader.InitLoader();
			loader.LoadData();
		}
		gameObject.AddComponent<GhettoDebug>();
		gameObject.AddComponent<PGSAndroid>();
		gameObject.AddComponent<LocalNotificationManager>();
		gameObject.AddComponent<PushNotificationManager>();
		RunTimeData.LoadLevel("NewMainMenu");
	}
}
