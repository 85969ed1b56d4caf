/*
 * Loops an object leftwards like the ground scroller, but with an inspector-set period of
 * Adjustement and a Speed multiplier on NMMCore.Speed.
 */
using UnityEngine;

public class NMMSimpleScroll : MonoBehaviour
{
	public float Adjustement = 0;
	private float _adjustement = 0;
    public float Speed = 1;
	
	void Start()
	{

	}
	
	void Update()
	{
		
		_adjustement += NMMCore.Speed * Speed * Time.deltaTime;
		// When the distance exceeds Adjustement, the object jumps right by Adjustement minus this
		// frame's step. With Adjustement 200, Speed 1, NMMCore.Speed 400 and a 0.02 s frame, the
		// 26th frame reaches 208, moves x by +192 and leaves 8.
		if (_adjustement > Adjustement)
		{
			float temp = Adjustement - NMMCore.Speed * Speed * Time.deltaTime;
			transform.localPosition = new Vector3(transform.localPosition.x + temp, transform.localPosition.y, transform.localPosition.z);
			_adjustement -= Adjustement;
		}
		else
		{
		
			transform.localPosition = new Vector3(transform.localPosition.x - NMMCore.Speed * Speed * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
