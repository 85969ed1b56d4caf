// Stand-in for NGUI's SpringPanel: once given a target, springs its transform's local position there.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public float strength = 10f;
	Vector3 mTarget;
	bool moving;

	public Vector3 target
	{
		get { return mTarget; }
		set { mTarget = value; moving = true; enabled = true; }
	}

	void Update()
	{
		if (!moving) return;
		Vector3 d = mTarget - transform.localPosition;
		if (d.x * d.x + d.y * d.y + d.z * d.z < 0.25f)
		{
			transform.localPosition = mTarget;
			moving = false;
		}
		else
			transform.localPosition = transform.localPosition + d * Math.Min(1f, strength * Time.deltaTime);
	}
}
