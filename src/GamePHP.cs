using UnityEngine;

/// <summary>
/// Settings of the game's web server and the public name of the signed-in player.
/// </summary>
public class GamePHP {
  static GamePHP _instance;

  public static GamePHP Instance {
    get {
      if (_instance == null) {
        _instance = new GamePHP();
      }
      return _instance;
    }
  }

  /// <summary>
  /// The server's base address, ending with '/': the setting shipped in Resources/Settings/Server.
  /// </summary>
  public string MainUrl {
    get { return ((TextAsset)Resources.Load("Settings/Server")).text.Trim(); }
  }

  /// <summary>
  /// Set by SDNet.Login.
  /// </summary>
  public string name;
}
