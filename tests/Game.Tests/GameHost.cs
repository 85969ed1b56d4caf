using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays Unity's part for the tests: a fresh process (engine and the game's static state), a save
/// folder, the loading scene, the start object, frames and taps; and the scene objects, prefabs and
/// purchase that several test files share.
/// </summary>
public static class GameHost
{
	// The game's static state as the process started, restored at each launch.
	private static readonly List<KeyValuePair<FieldInfo, object>> InitialStatics = typeof(Loader).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))))
		.ToList();

	private static object Copy(object value)
	{
		if (value is Array array)
			return array.Clone();
		if (value is ICollection && value.GetType().IsGenericType)
			return Activator.CreateInstance(value.GetType(), value);
		return value;
	}

	public static string NewSaveFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Starts the game as a new process would, on the given save folder (a new one when null).</summary>
	public static void Launch(string saveFolder = null, SystemLanguage language = SystemLanguage.English)
	{
		EngineHost.Reset();
		foreach (KeyValuePair<FieldInfo, object> pair in InitialStatics)
			pair.Key.SetValue(null, Copy(pair.Value));
		Application.persistentDataPath = saveFolder ?? NewSaveFolder();
		Application.systemLanguage = language;
		UnityEngine.Random.seed = 1;
		EngineHost.Scenes[RunTimeData.LoadingScene] = () => new GameObject("ZeroLoader").AddComponent<ZeroLoader>();
		new GameObject("Loader").AddComponent<Loader>();
		Frames(3);
	}

	public static void Frames(int n, float deltaTime = 1f / 30f)
	{
		for (int i = 0; i < n; i++)
			EngineHost.Frame(deltaTime);
	}

	/// <summary>Opens a scene through the game's own LoadLevel, with the objects the test builds for it.</summary>
	public static void Open(string scene, Action build)
	{
		EngineHost.Scenes[scene] = build;
		RunTimeData.LoadLevel(scene);
		Frames(3);
	}

	/// <summary>Presses and releases the mouse at a point, a frame each.</summary>
	public static void Tap(Vector3 point)
	{
		Input.mousePosition = point;
		Input.SetMouseButton(0, true);
		EngineHost.Frame(1f / 30f);
		Input.SetMouseButton(0, false);
		EngineHost.Frame(1f / 30f);
	}

	/// <summary>Taps the middle of an object whose renderer the test sized.</summary>
	public static void Tap(GameObject target)
	{
		Tap(target.transform.position);
	}

	/// <summary>Buys an item through the store as the player would, the test having marked it paid.</summary>
	public static void Buy(string sku)
	{
		foreach (string popup in new[] { "BasePopup", "RequestPopup" })
			Resources.Register("Prefab/Popup/" + popup, new GameObject(popup));
		GoogleIAB.MarkPaid(sku);
		RunTimeData.ProductsManager.RequestBuy(sku);
		Frames(2);
	}

	/// <summary>A scene object with a renderer of the given size, so that the game's hit tests find it.</summary>
	public static GameObject Object(string name, Vector3 position, GameObject parent = null, float size = 100)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = position;
		go.AddComponent<Renderer>().size = new Vector3(size, size, 1);
		return go;
	}

	/// <summary>A card's picture as the card prefabs hold it: MonsterImg, with the given sprite components, and the eight arrows DirectionDisplay shows.</summary>
	public static GameObject Picture(GameObject card, params Type[] sprites)
	{
		GameObject img = Object("MonsterImg", Vector3.zero, card, 0);
		foreach (Type sprite in sprites)
			img.AddComponent(sprite);
		foreach (string arrow in new[] { "Up", "UpRight", "Right", "DownRight", "Down", "DownLeft", "Left", "UpLeft" })
			Object(arrow, Vector3.zero, img, 0).AddComponent<tk2dSprite>();
		img.AddComponent<DirectionDisplay>();
		return img;
	}

	/// <summary>The reward popup's prefab, as the game instantiates it: its two boxes, its label and the card it shows.</summary>
	public static void GainPopup()
	{
		GameObject gain = new GameObject("GainPopup");
		GameObject card = Object("Card", Vector3.zero, gain, 0);
		card.AddComponent<tk2dSprite>();
		Picture(card, typeof(tk2dSprite));
		foreach (string value in new[] { "AttackValue", "DefenseValue", "Elemvalue" })
			Object(value, Vector3.zero, card, 0).AddComponent<tk2dTextMesh>();
		card.AddComponent<CardButton>();
		GameObject label = Object("Label", Vector3.zero, gain, 0);
		label.AddComponent<tk2dTextMesh>();
		label.AddComponent<Entity>();
		Object("RightBox", Vector3.zero, gain, 0).AddComponent<tk2dSprite>();
		Object("LeftBox", Vector3.zero, gain, 0).AddComponent<tk2dSprite>();
		gain.AddComponent<GainPopup>();
		Resources.Register("Prefab/Popup/GainPopup", gain);
	}

	/// <summary>A Button-based control of a scene: a sprite with a renderer to hit, clickable as set in the inspector.</summary>
	public static T Button<T>(string name, Vector3 position, GameObject parent = null) where T : global::Button
	{
		GameObject go = Object(name, position, parent);
		go.AddComponent<tk2dSprite>();
		T button = go.AddComponent<T>();
		button._clicable = true;
		return button;
	}
}
