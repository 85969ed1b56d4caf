/*
 * Static helpers forward reads, writes, existence checks and deletes to iCloudKeyValueStore,
 * always taking the value before the key. GetDictionnary parses a stored string as JSON. The
 * instance part keeps a needInit flag: the change handler sets it, and OnLevelWasLoaded clears it
 * when the "NewMainMenu" scene loads and then calls InitFromiCloud. OnEnable destroys the hosting
 * game object, so only the static helpers rely on no instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps and reads the values through the iCloud key-value store, value first then key.
/// </summary>
public class ShogiiCloudManager : MonoBehaviour {

	/// <summary>
	/// Set by the store-change handler and read by OnLevelWasLoaded, so several changes lead to one
	/// reload on the next main menu load.
	/// </summary>
	private bool needInit;

	void OnDisable ()
	{
	}

	void OnEnable ()
	{
		// The component removes its own game object whenever it is enabled; the static wrappers
		// need no instance and keep working.
		Destroy (gameObject);
	}

	// Handle you iCloud change event
	void HandleICloudManagerkeyValueStoreDidChangeEvent (ArrayList obj)
	{
		needInit = true;

		GhettoDebug.Log("on_keyValueStoreDidChangeEvent", 10);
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
		// Other scene loads leave needInit set, so the reload waits for a later main menu load.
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
		iCloudKeyValueStore.Synchronize ();
    }

	public static void Delete (string key)
	{
		iCloudKeyValueStore.Remove (key);
	}

	public static bool Exists (string key)
    {
		return iCloudKeyValueStore.HasKey (key);
	}

	#region Int

	public static void SetInt (int value, string key)
	{
		// The int is widened to long for storage, and GetInt narrows it back.
		iCloudKeyValueStore.SetLong (value, key);
	}

	public static int GetInt (string key)
	{
		// In the default unchecked context this cast keeps only the low 32 bits, so a stored
		// 4294967301 (2^32+5) reads back as 5.
		return (int)iCloudKeyValueStore.GetLong (key);
	}

	#endregion

	#region Boolean

	public static void SetBool (bool value, string key)
	{  
		iCloudKeyValueStore.SetBool (value, key);
	}

	public static bool GetBool (string key)
	{
		return iCloudKeyValueStore.GetBool (key);
	}

	#endregion

	#region Double

	public static void SetDouble (double value, string key)
	{
		iCloudKeyValueStore.SetDouble (value, key);
	}

	public static double GetDouble (string key)
	{
		return iCloudKeyValueStore.GetDouble (key);
	}

	#endregion

	#region String

	public static void SetString (string value, string key)
	{
		iCloudKeyValueStore.SetString (value, key);
	}

	public static string GetString (string key)
	{
		return iCloudKeyValueStore.GetString (key);
	}
	
	/// <summary>
	/// This writes to the same string slot as SetString, so the caller must already have serialized
	/// the dictionary to JSON text.
	/// </summary>
	public static void SetDictionnary (string value, string key) {
		iCloudKeyValueStore.SetString (value, key);
	}
	
	public static System.Collections.IDictionary GetDictionnary (string key) {
	
		// An absent key gives null instead of a parse attempt, so callers must check for null.
		return Exists (key) ? Prime31.JsonExtensions.dictionaryFromJson (GetString (key)) : null;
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
