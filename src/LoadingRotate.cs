using UnityEngine;

/// <summary>
/// Spinner that gives up after 30 s: it removes all super popups and shows the purchase failure
/// popup.
/// </summary>
public class LoadingRotate : MonoBehaviour {

    public float RotationSpeed = 100.0f;
    float _timer = 0f;
    float _timeOut = 30.0f;

    bool _disable = false;

	// Use this for initialization
	void Start () {
        // A "PhotonNetworkLogic" object in the scene turns off the timeout, so the spinner turns
        // with no time limit.
        if (GameObject.Find("PhotonNetworkLogic") != null)
        {
            _disable = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(0, 0, -RotationSpeed * Time.deltaTime);
        if (_disable)
            return;
        _timer += Time.deltaTime;
        // The timer restarts when it fires, so a spinner still shown gives up again 30 s later.
        if (_timer > _timeOut)
        {
            _timer = 0f;
            foreach (var popup in GameObject.FindGameObjectsWithTag("SuperPopup"))
            {
                Destroy(popup);

            }

            Instantiate(Resources.Load("Prefab/Popup/PurchaseFailPopup"));
        }

	}
}
