/*
 * Maps an achievement category and id to a hash string through a list filled in the inspector.
 * Awake stores the component in the static Instance and keeps it across scene loads. getHash scans
 * the list in order, returns the first match, and returns an empty string when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class sAndroidAchievement {
  public sAchievementCategory.eCategory category;
  public int    id;
  public string hash;
}

public class PGSAndroid : MonoBehaviour {
  [SerializeField]
  List<sAndroidAchievement> _list;

  public List<sAndroidAchievement> List {
    get { return _list;  }
    set { _list = value; }
  }

  void Awake() {
    Instance = this;
    DontDestroyOnLoad(this);
  }

  public string getHash(sAchievementCategory.eCategory category, int id) {
    foreach (sAndroidAchievement entry in _list) {
      if (entry.category == category && entry.id == id) {
        return entry.hash;
      }
    }
    return string.Empty;
  }

  public static PGSAndroid Instance;
}
