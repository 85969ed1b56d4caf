using UnityEngine;

// Handeling the locking of the booster to avoid multiple drop and so on.
public class LockBooster : MonoBehaviour
{

    #region Public Methods
    /// <summary>
    /// Set while a booster click is being handled so a second click or drop is ignored until it is
    /// cleared.
    /// </summary>
    public bool AlreadyInClick
    {
        get { return _alreadyInClick; }
        set { _alreadyInClick = value; }
    }


    private bool _alreadyInClick;
	
    private static LockBooster _instance;

    public static LockBooster Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The last LockBooster to start becomes the instance; Instance stays null until one has
    /// started.
    /// </summary>
    void Start()
    {
        // Instanciate the singleton
        _instance = this;
    }

    #endregion
}
