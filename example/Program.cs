/*
 * Creates the Loader, whose Awake loads data and the save and then asks for the main menu through
 * the registered loading scene. It then steps frames until that menu is open and prints what was
 * loaded.
 */
using System;
using System.IO;
using UnityEngine;

// Plays Unity's part: the resources root, the save folder, the loading scene, the start object and the frames.
string save = args.Length > 0 ? args[0] : Path.GetFullPath("example-save");
Directory.CreateDirectory(save);
Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");
Application.persistentDataPath = save;
// RunTimeData.LoadLevel opens this scene before any other, so it must be registered before the
// Loader is created.
EngineHost.Scenes[RunTimeData.LoadingScene] = () => new GameObject("ZeroLoader").AddComponent<ZeroLoader>();
new GameObject("Loader").AddComponent<Loader>();
// This stops after ten frames even if the menu never opens; the printed scene name shows which
// happened.
for (int i = 0; i < 10 && Application.loadedLevelName != "NewMainMenu"; i++)
	EngineHost.Frame(0.02f);

// CardData holds null for missing ids, so only the real cards are counted.
Console.WriteLine("Cards: " + RunTimeData.CardData.FindAll(c => c != null).Count);
Console.WriteLine("Deck: " + string.Join(", ", RunTimeData.PlayerDeck.ConvertAll(c => c.id + " " + c.name)));
Console.WriteLine("Collection: " + string.Join(", ", RunTimeData.PlayerCollection.ConvertAll(c => c.Card.id + " x" + c.Nb + " level " + c.Level)));
Console.WriteLine("Coins: " + RunTimeData.Money + ", tokens: " + RunTimeData.Token);
Console.WriteLine("Scene: " + Application.loadedLevelName);
