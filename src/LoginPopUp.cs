/*
 * Runs a login popup through four states: sign-in, sign-up, password recovery and a wait screen.
 * Update compares _current with _old. On a change it rebuilds the widgets for the new state;
 * otherwise it reads button clicks and either changes state or starts an SDNet request. Each
 * request switches to WAIT, and its callback either leaves for the next scene through connected or
 * returns to its form with a red error title. Facebook login goes through FacebookManager events
 * and a graph request for the user's details, then leaves the same way. RunTimeData.InPopup is
 * raised while the popup is open.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class LoginPopUp : MonoBehaviour
{
    /// <summary>
    /// SIGNIN is the enum's zero value, so _current and _old both start as SIGNIN and no screen
    /// rebuild runs until the first state change.
    /// </summary>
    public enum eState { SIGNIN, SIGNUP, RECOVER, WAIT  }

    /// <summary>
    /// These subscriptions are paired with the ones removed in OnDisable, so a disabled or
    /// destroyed popup stops receiving Facebook callbacks.
    /// </summary>
    void OnEnable()
    {
        // listen for Facebook logins
        FacebookManager.sessionOpenedEvent += OnFacebookConnection;
        FacebookManager.loginFailedEvent += FailedFBConnect;
    }


    void OnDisable()
    {
        // remove all the event handlers
        FacebookManager.sessionOpenedEvent -= OnFacebookConnection;
        FacebookManager.loginFailedEvent -= FailedFBConnect;
    }

    GameObject _loginInput;
    GameObject _mdpInput;
    GameObject _nameInput;
    GameObject _signupGO;
    GameObject _recoverGO;
    GameObject _submitGo;
    GameObject _fb;

    Transform _title;
    Button _ok;
    Button _signup;
    Button _recover;
    Button _back;
    Button _okfb;

    eState _next;
    eState _current;
    eState _old;

    /// <summary>
    /// The sign-up credentials are kept so OnRegisterToServer can log in with them after a
    /// successful registration.
    /// </summary>
    string _log;
    string _pw;

    /// <summary>
    /// A failed server callback sets this so the next screen rebuild keeps the red error title;
    /// Update clears it right after that rebuild.
    /// </summary>
    bool _error = false;

    private void Start()
    {
        RunTimeData.InPopup = true;

        _loginInput = GameObject.Find("Login");
        _mdpInput = GameObject.Find("Password");
        _nameInput = GameObject.Find("Name");
        _nameInput.SetActive(false);

        // A player who already has a name skips the form and loads the next scene; the rest of
        // Start still runs in this frame.
        if (RunTimeData.PublicName != null)
        {
            connected();
        }

        _title = transform.FindChild("Title");
        _submitGo = transform.FindChild("OK").gameObject;
        _ok = _submitGo.GetComponent<Button>();
        _fb = transform.FindChild("OKFB").gameObject;
        _okfb = _fb.GetComponent<Button>();
        _signupGO = transform.FindChild("Signup").gameObject;
        _signup = _signupGO.GetComponent<Button>();
        _recoverGO = transform.FindChild("PW").gameObject;
        _recover = _recoverGO.GetComponent<Button>();
        _back = transform.FindChild("Back_Button").GetComponent<Button>();

        // Stores true under the "LOG" key only when no value exists there yet.
        if (!ES2.Exists("LOG"))
            ES2.Save(true, "LOG");
    }

    void FailedFBConnect(P31Error error)
    {
        // Shows the Facebook error for 10 s and leaves the state unchanged, so the form stays
        // usable.
        GhettoDebug.Log(error.message, 10.0f);
    }


    private void Update()
    {
        if (_current != _old)
        {
            _old = _current;

            // Example: a failed login moves _current from WAIT to SIGNIN with _error true. This
            // pass calls signinScreen, which leaves the error title alone, and then _error is
            // cleared.
            switch (_current)
            {
                case eState.WAIT :
                    waitPopUp();
                    break;
                case eState.SIGNIN:
                    signinScreen();
                    break;
                case eState.SIGNUP:
                    signupScreen();
                    break;
                case eState.RECOVER:
                    recoverPWScreen();
                    break;
            }
            _error = false;
        }
        else
        {
            // In WAIT an OK click matches no case and is ignored.
            if (_ok.Clicked())
                switch (_current)
                {
                    case eState.SIGNIN:
                        validLogin();
                        break;
                    case eState.SIGNUP:
                        validSignUp();
                        break;
                    case eState.RECOVER:
                        validPasswordRecover();
                        break;
                }

            // Back leaves for NewMainMenu from sign-in; from any other state, WAIT included, it
            // returns to sign-in.
            if (_back.Clicked())
                switch (_current)
                {
                    case eState.SIGNIN:
                        RunTimeData.InPopup = false;
                        RunTimeData.LoadLevel("NewMainMenu");
                        break;
                    default:
                        _current = eState.SIGNIN;
                        break;

                }

            if (_current == eState.SIGNIN)
            {
                // These buttons are read only on the sign-in screen, and only the first one
                // clicked in this order acts.
                if (_recover.Clicked())
                    _current = eState.RECOVER;
                else if (_signup.Clicked())
                    _current = eState.SIGNUP;
                else if (_okfb.Clicked())
                    FacebookCombo.loginWithReadPermissions(new string[] { "basic_info", "email" });
            }
        }
    }

    void waitPopUp()
    {
        // Hides only the three input fields; the buttons stay visible.
        if (_loginInput.activeInHierarchy)
            _loginInput.SetActive(false);

        if (_mdpInput.activeInHierarchy)
            _mdpInput.SetActive(false);

        if (_nameInput.activeInHierarchy)
            _nameInput.SetActive(false);

        _title.GetComponent<tk2dTextMesh>().text = "please wait...";
        _title.GetComponent<tk2dTextMesh>().color = Color.white;
        _title.GetComponent<tk2dTextMesh>().Commit();
    }

    void validLogin()
    {
        string acc = _loginInput.transform.FindChild("Label").GetComponent<UILabel>().text;
        string pw = _mdpInput.transform.FindChild("Label").GetComponent<UILabel>().text;
        // WAIT is set before the request starts, so the next Update shows the wait screen until
        // the callback sets the state again. The e-mail is saved before the outcome is known.
        _current = eState.WAIT;
        SaveManager.saveEmail(acc);
        StartCoroutine(SDNet.Instance.Login(OnLoginToServer, acc, pw));
    }

    void validSignUp()
    {
        string name = _nameInput.transform.FindChild("Label").GetComponent<UILabel>().text;
        _log = _loginInput.transform.FindChild("Label").GetComponent<UILabel>().text;
       _pw = _mdpInput.transform.FindChild("Label").GetComponent<UILabel>().text;
        _current = eState.WAIT;
        StartCoroutine(SDNet.Instance.Register(OnRegisterToServer, _log, _pw, name));
    }

    public void validPasswordRecover()
    {
        string email = _loginInput.transform.FindChild("Label").GetComponent<UILabel>().text;
        _current = eState.WAIT;
        // On the recovery screen the login field also serves as the e-mail field.
        StartCoroutine(SDNet.Instance.RecoverPW(OnRecoverToServer, email));
    }

    private void OnFacebookConnection()
    {
        // When a Facebook session opens, this asks the Graph API for the current user and passes
        // the result to receivedMe.
        Facebook.instance.graphRequest("me", receivedMe);
    }

    void receivedMe(string error, object result)
    {
        // The result is re-encoded to JSON and parsed back into a dictionary. "name" is read in
        // every case and "email" only when present. On an error nothing changes and the popup
        // stays open.
        if (error == null)
        {
            var dict = Json.encode(result).dictionaryFromJson();
            RunTimeData.PublicName = dict["name"].ToString();
            if (dict.ContainsKey("email"))
                StartCoroutine("uploadEmail", dict["email"].ToString());

            connected();
        }
    }

    void OnLoginToServer(SDNet.ReturnCode code, string res)
    {
        if (code == SDNet.ReturnCode.OK)
        {
            // After a successful login the displayed name is taken from GamePHP.Instance.
            RunTimeData.PublicName = GamePHP.Instance.name;
            connected();
        }
        else
        {
            _current = eState.SIGNIN;
            errorTitle(res);
            _error = true;
        }
    }

    void OnRecoverToServer(SDNet.ReturnCode code, string res)
    {
        if (code == SDNet.ReturnCode.OK)
        {
            _current = eState.SIGNIN;
        }
        else
        {
            _current = eState.RECOVER;
            errorTitle(res);
            _error = true;
        }
    }

    void OnRegisterToServer(SDNet.ReturnCode code, string res)
    {
        if (code == SDNet.ReturnCode.OK)
        {
            // A successful registration logs in at once with the stored credentials, so this path
            // also ends in OnLoginToServer.
            StartCoroutine(SDNet.Instance.Login(OnLoginToServer, _log, _pw));
        }
        else
        {
            _current = eState.SIGNUP;
            errorTitle(res);
            _error = true;
        }
    }

    void errorTitle(string error)
    {
        // Messages longer than 50 characters are split into two lines at a cut index. The cut is
        // 48 if the message begins with "We do", otherwise 45 for length 98, 44 for length 81 and
        // 50 for any other length. Example: an 81-character message becomes 44 characters, a
        // newline, then 37. A message of exactly 39 characters is replaced by a fixed text.
        if (error.Length > 50)
        {
            int cut = 50;
            if (error.Substring(0, 5) == "We do")
                cut = 48;
            else if (error.Length == 98)
                cut = 45;
            else if (error.Length == 81)
                cut = 44;

            _title.GetComponent<tk2dTextMesh>().text = error.Substring(0, cut) + "\n" + error.Substring(cut);
        }
        else if (error.Length == 39)
            _title.GetComponent<tk2dTextMesh>().text = "E-mail or password invalid";
        else
            _title.GetComponent<tk2dTextMesh>().text = error;


        _title.GetComponent<tk2dTextMesh>().color = Color.red;

        _title.GetComponent<tk2dTextMesh>().Commit();
    }

    void signinScreen()
    {
        _current = eState.SIGNIN;

        if (!_loginInput.activeInHierarchy)
            _loginInput.SetActive(true);

        if (!_mdpInput.activeInHierarchy)
            _mdpInput.SetActive(true);

        if (_nameInput.activeInHierarchy)
            _nameInput.SetActive(false);

        if (!_signupGO.activeInHierarchy)
            _signupGO.SetActive(true);

        if (!_recoverGO.activeInHierarchy)
            _recoverGO.SetActive(true);

        if (!_fb.activeInHierarchy)
            _fb.SetActive(true);

        if (!_error)
        {
            _title.GetComponent<tk2dTextMesh>().text = getSignInText();
            _title.GetComponent<tk2dTextMesh>().color = Color.white;
            _title.GetComponent<tk2dTextMesh>().Commit();
        }
        resetSubmitLabel("Login");
    }

    void signupScreen()
    {
        if (!_loginInput.activeInHierarchy)
            _loginInput.SetActive(true);

        if (!_mdpInput.activeInHierarchy)
            _mdpInput.SetActive(true);

        if (!_nameInput.activeInHierarchy)
            _nameInput.SetActive(true);

        if (_signupGO.activeInHierarchy)
            _signupGO.SetActive(false);

        if (_recoverGO.activeInHierarchy)
            _recoverGO.SetActive(false);

        if (_fb.activeInHierarchy)
            _fb.SetActive(false);

        if (!_error)
        {
            _title.GetComponent<tk2dTextMesh>().text = getSignUpText();
            _title.GetComponent<tk2dTextMesh>().color = Color.white;
            _title.GetComponent<tk2dTextMesh>().Commit();
        }
        resetSubmitLabel(getLabelSignUp());
    }

    /// <summary>
    /// Sets the text of the OK button's Label child.
    /// </summary>
    void resetSubmitLabel(string nameLabel)
    {
        var tk2d = _submitGo.transform.FindChild("Label").GetComponent<tk2dTextMesh>();
        tk2d.text = nameLabel;
        tk2d.Commit();
    }

    void recoverPWScreen()
    {
        if (!_loginInput.activeInHierarchy)
            _loginInput.SetActive(true);

        // Recovery keeps only the login field; the password and name fields and the sign-up and
        // Facebook buttons are hidden.
        if (_mdpInput.activeInHierarchy)
            _mdpInput.SetActive(false);

        if (_nameInput.activeInHierarchy)
            _nameInput.SetActive(false);

        if (_signupGO.activeInHierarchy)
            _signupGO.SetActive(false);

        if (_fb.activeInHierarchy)
            _fb.SetActive(false);

        if (!_error)
        {
            _title.GetComponent<tk2dTextMesh>().text = getRecoverPasswordText();
            _title.GetComponent<tk2dTextMesh>().color = Color.white;
            _title.GetComponent<tk2dTextMesh>().Commit();
        }
        resetSubmitLabel(getLabelPass());
    }

    /// <summary>
    /// Clears the popup flag and loads RunTimeData.NextScene. Both the stored-name path in Start
    /// and every successful login end here.
    /// </summary>
    void connected()
    {
        RunTimeData.InPopup = false;
        RunTimeData.LoadLevel(RunTimeData.NextScene);
    }

    private string getRecoverPasswordText()
    {
        // Each text getter returns French when the system language is French and English for any
        // other language.
        if (Application.systemLanguage == SystemLanguage.French)
            return "Recuperation de mot de passe";
        return "Recover password";
    }

    private string getSignInText()
    {
        if (Application.systemLanguage == SystemLanguage.French)
            return "Connexion";
        return "Sign in";
    }

    private string getSignUpText()
    {
        if (Application.systemLanguage == SystemLanguage.French)
            return "Inscription";
        return "Sign up";
    }

    private string getLabelPass()
    {
        if (Application.systemLanguage == SystemLanguage.French)
            return "Envoyer";
        return "Recover";
    }

    private string getLabelSignUp()
    {
        if (Application.systemLanguage == SystemLanguage.French)
            return "S'inscrire";
        return "Register";
    }

    IEnumerator uploadEmail(string email)
    {
        // Posts the e-mail as form field "email" to MainUrl plus "fbmail" and waits for the
        // request to finish; the response is not read.
        WWWForm myform = new WWWForm();
        myform.AddField("email", email);
        WWW netPage = new WWW(GamePHP.Instance.MainUrl + "fbmail", myform);
        yield return netPage;
    }
}
