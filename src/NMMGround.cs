/*
 * Once at start, stretches the ground to ten times the screen width in x and 250 units in y.
 */
using UnityEngine;

public class NMMGround : MonoBehaviour
{
    void Start()
    {
		transform.localScale = new Vector3(Screen.width * 10f, 250, 1);
	}
}
