using UnityEngine;
using System.Collections;

/// <summary>
/// Every storage call is empty. Exists and GetBool return false, numeric getters return 0,
/// GetString returns an empty string, GetDictionnary returns null, and setters keep nothing.
/// </summary>
public class ShogiiCloudManager : MonoBehaviour {

	private bool needInit;

	void OnDisable ()
	{
	}

	void OnEnable ()
	{
		// The component removes its own object whenever it is enabled, so it does not outlive that
		// frame.
		Destroy (gameObject);
	}

	// Handle you iCloud change event
	void HandleICloudManagerkeyValueStoreDidChangeEvent (ArrayList obj)
	{
		// Re-initialisation is deferred until "NewMainMenu" finishes loading, and runs once per
		// change event.
		needInit = true;

		GhettoDebug.Log("on_keyValueStoreDidChangeEvent", 10);
		// Each entry is cast to string, so a non-string element throws.
		foreach (string v in obj) {
			GhettoDebug.Log(v, 10);
		}
	}

	private void entitlementsMissingEvent ()
	{
		GhettoDebug.Log("entitlementsMissingEvent", 10);
	}

	public static void InitFromiCloud() {
	}
	
	void OnLevelWasLoaded(){
		if (!needInit)
			return;
		if (Application.loadedLevelName == "NewMainMenu") {
			needInit = false;
			InitFromiCloud();
		}
	}

	/// <summary>
	/// Actually not used here at all.
	/// </summary>
	public static void Synchronize ()
	{
    }

	public static void Delete (string key)
	{
	}

	public static bool Exists (string key)
    {
		return false;
	}

	#region Int

	public static void SetInt (int value, string key)
	{
	}

	public static int GetInt (string key)
	{
		return 0;
	}

	#endregion

	#region Boolean

	public static void SetBool (bool value, string key)
	{  
	}

	public static bool GetBool (string key)
	{
		return false;
	}

	#endregion

	#region Double

	public static void SetDouble (double value, string key)
	{
	}

	public static double GetDouble (string key)
	{
		return 0;
	}

	#endregion

	#region String

	public static void SetString (string value, string key)
	{
	}

	public static string GetString (string key)
	{
		return string.Empty;
	}
	
	public static void SetDictionnary (string value, string key) {
	}
	
	public static System.Collections.IDictionary GetDictionnary (string key) {
	
		return null;
	}

	#endregion

	/// <summary>
	/// Called when app is paused.
	/// </summary>
	/// <param name="paused">If set to <c>true</c> Whether application is in pause mode.</param>
	private void OnApplicationPause (bool paused)
	{
	}

	public static void Upload ()
	{	
	}
	
	public static void Download ()
	{
	}
}
