/*
 * Stretches the object's x and y scale by the screen-to-reference ratio once on Awake; for
 * example, a 1024-wide screen halves x.
 */
using UnityEngine;

[AddComponentMenu("Telritia/Utils/Screen/Scale")]
public class Scale : MonoBehaviour
{
	void Awake ()
    {
        float ratioWidth = Screen.width / Resolution.Width;
        float ratioHeight = Screen.height / Resolution.Height;

        transform.localScale = new Vector3(transform.localScale.x * ratioWidth, transform.localScale.y * ratioHeight, transform.localScale.z);
	}
}
