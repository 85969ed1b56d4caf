/*
 * Keeps itself alive across scene loads and logs a warning at start; Update is empty.
 */
using UnityEngine;

public class PushNotificationManager : MonoBehaviour
{
  void Start()
  {
    DontDestroyOnLoad(this);
    Debug.LogWarning("Push Start");
  }
  void Update()
  {
  }
}
