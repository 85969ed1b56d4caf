/*
 * Moves this object left at Speed times NMMCore.Speed per second and destroys it once it passes
 * the same off-screen bound used by the other menu scrollers.
 */
using UnityEngine;

public class NMMScroll : MonoBehaviour
{
    public float Speed = 1;
    
    void Update()
    {
		transform.localPosition = new Vector3(transform.localPosition.x - Speed * NMMCore.Speed * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
		
		if (transform.localPosition.x < -(1536 * ((Screen.width / Screen.height) * 1.3f)))
		{
			Destroy(gameObject);
		}
	}
}
