/*
 * Moves a decorative object leftwards at 0.45 times NMMCore.Speed. When it has gone further left
 * than the off-screen bound, it respawns on the right side.
 */
using UnityEngine;


public class NMMLeviator : MonoBehaviour 
{
	void Start () 
	{
		// The bound is 1536 times the screen width over height times 1.3. At start the object is
		// placed exactly on the right-hand bound.
		float translation = 1536 * ((Screen.width / Screen.height) * 1.3f);
		transform.localPosition = new Vector3(translation, transform.localPosition.y, transform.localPosition.z);
	}

	// Update is called once per frame
	void Update () 
	{
		transform.localPosition = new Vector3(transform.localPosition.x - 0.45f * NMMCore.Speed * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
		
		if (transform.localPosition.x < -(1536 * ((Screen.width / Screen.height) * 1.3f)))
		{
			float translation = 1536 * ((Screen.width / Screen.height) * 1.3f);
			// It respawns between one and two bounds to the right, which gives a random wait
			// before it reappears; with Speed 400 it moves 180 units per second.
			transform.localPosition = new Vector3(translation * Random.Range(1f, 2f), transform.localPosition.y, transform.localPosition.z);
		}
	}
}
