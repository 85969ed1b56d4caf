using UnityEngine;

public class EditorAllTheMoney : MonoBehaviour {
  void Start() {
#if UNITY_EDITOR
    RunTimeData.Money = 500000;
#endif
  }
}
