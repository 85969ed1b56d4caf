using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Client of the game's web server. A reply starts with a status character, '1' for OK and '0' for
/// an error, followed by the payload or the error text.
/// </summary>
public class SDNet : MonoBehaviour {
  public enum ReturnCode { OK, ERROR }

  static SDNet _instance;

  /// <summary>
  /// Created on a kept GameObject the first time it is asked for.
  /// </summary>
  public static SDNet Instance {
    get {
      if (_instance == null) {
        GameObject go = new GameObject("SDNet");
        DontDestroyOnLoad(go);
        _instance = go.AddComponent<SDNet>();
      }
      return _instance;
    }
  }

  /// <summary>
  /// The reply's payload is "sessionid|public name". The callback gets the text after the status
  /// character, as LoginPopUp shows it as is.
  /// </summary>
  public IEnumerator Login(Action<ReturnCode, string> callback, string account, string password) {
    return Request(GamePHP.Instance.MainUrl + "login/", (code, res) => {
      if (code == ReturnCode.OK) {
        string[] parts = res.Substring(1).Split('|', 2);
        RunTimeData.SessionID = parts[0];
        GamePHP.Instance.name = parts[1];
      }
      callback(code, res.Substring(1));
    }, new Dictionary<string, string> { { "account", account }, { "password", password } });
  }

  public IEnumerator Register(Action<ReturnCode, string> callback, string account, string password, string publicName) {
    return Request(GamePHP.Instance.MainUrl + "register/", (code, res) => callback(code, res.Substring(1)),
      new Dictionary<string, string> { { "account", account }, { "password", password }, { "name", publicName } });
  }

  public IEnumerator RecoverPW(Action<ReturnCode, string> callback, string email) {
    return Request(GamePHP.Instance.MainUrl + "recover/", (code, res) => callback(code, res.Substring(1)),
      new Dictionary<string, string> { { "email", email } });
  }

  /// <summary>
  /// The callback gets the whole reply, status character included.
  /// </summary>
  public void NormalRequest(string url, Action<ReturnCode, string> callback, Dictionary<string, string> postFields) {
    StartCoroutine(Request(url, callback, postFields));
  }

  IEnumerator Request(string url, Action<ReturnCode, string> callback, Dictionary<string, string> postFields) {
    WWWForm form = new WWWForm();
    foreach (KeyValuePair<string, string> field in postFields) {
      form.AddField(field.Key, field.Value);
    }
    WWW www = new WWW(url, form);
    yield return www;
    if (www.error != null) {
      callback(ReturnCode.ERROR, "0" + www.error);
    } else {
      callback(www.text.StartsWith("1") ? ReturnCode.OK : ReturnCode.ERROR, www.text);
    }
  }
}
