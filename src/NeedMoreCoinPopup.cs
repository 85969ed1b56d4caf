/*
 * A confirmation popup that marks RunTimeData.InPopup while open. YES replaces it with
 * GetMoreCoinsPopup from the Popup pool; NO only closes it.
 */
using UnityEngine;

public class NeedMoreCoinPopup : MonoBehaviour {

	void Start () {
        RunTimeData.InPopup = true;
	}
	
	void Update () {
        if (transform.FindChild("YES").GetComponent<Button>().Clicked())
        {
            RunTimeData.InPopup = false;
            // Destroy takes effect at the end of the frame, so the spawn below still runs.
            Destroy(gameObject);
            Transform g = PoolManager.Pools["Popup"].Spawn(PoolManager.Pools["Popup"].prefabs["GetMoreCoinsPopup"]);
            g.localPosition = new Vector3(0, 0, -4);
        }
        else if (transform.FindChild("NO").GetComponent<Button>().Clicked())
        {
            Destroy(gameObject);
            RunTimeData.InPopup = false;
        }
	}
}
