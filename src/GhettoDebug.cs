/*
 * Shows recent log messages on screen and survives scene loads. Log writes a warning and stores
 * the message with a lifetime in seconds in a static dictionary. Update subtracts the frame time
 * and keeps only entries that stay above zero. OnGUI stacks each message as a text box down the
 * left edge.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhettoDebug : MonoBehaviour {
  void Start() {
    DontDestroyOnLoad(this);
    if (_debug == null) {
      _debug = new Dictionary<string, float>();
    }
  }

  void Update() {
    Dictionary<string, float> nDict = new Dictionary<string, float>();
    foreach (KeyValuePair<string, float> pair in _debug) {
      if ((pair.Value - Time.deltaTime) > 0.0f) {
        nDict[pair.Key] = (pair.Value - Time.deltaTime);
      }
    }
    _debug = null;
    _debug = nDict;
  }

  public void OnGUI() {
    int n = 0;
    foreach(KeyValuePair<string, float> pair in _debug) {
      // A message over 35 characters gets a 64-pixel box and uses two 32-pixel rows.
      if (pair.Key.Length > 35) {
        GUI.TextArea(new Rect(0, (n++) * 32, 300, 64), pair.Key);
      }
      else {
        GUI.TextArea(new Rect(0, n * 32, 300, 32), pair.Key);
      }
      n++;
    }
  }

  public static void Log(string message, float duration = 10)
  {
    if (_debug == null) {
      _debug = new Dictionary<string, float>();
    }
    Debug.LogWarning(message);
    // Logging the same text again only resets its lifetime, without adding a second entry.
    _debug[message] = duration;
  }
  static private Dictionary<string, float> _debug = null;
}
