/*
 * Rescales a position along x, y or both so layouts keep their place when the screen's aspect
 * ratio differs from the ratio given by Resolution. The factor is the screen ratio divided by the
 * Resolution ratio. Start applies it once to this object's own world position, leaving z
 * unchanged. Adapt applies the same rule to any vector.
 */
using System.Runtime.InteropServices;
using UnityEngine;

[AddComponentMenu("Telritia/Utils/NGUI/Position")]
public class NGUI_Position : MonoBehaviour
{
	public ePositionMode	PositionMode = ePositionMode.HORIZONTAL;
	
	// Use this node for position adaptation when create UIPanel with 0 as position
	// and calcul of position
	void Start() 
	{
		float x = transform.position.x;
		float y = transform.position.y;
		
		// Example: a design ratio of 1.5 on a 2.0 screen gives a correction of 1.333, so in
		// HORIZONTAL mode x = 300 becomes 400 and y is kept.
		float ratio = Resolution.Width / Resolution.Height;
		
		float screenRatio = (float)Screen.width / (float)Screen.height;
		
		float ratioCorrection = screenRatio / ratio;
		
		if (PositionMode == ePositionMode.HORIZONTAL || PositionMode == ePositionMode.BOTH)
		{
			x = transform.position.x * ratioCorrection; 
		}
        
        if (PositionMode == ePositionMode.VERTICAL || PositionMode == ePositionMode.BOTH)
		{
			y = transform.position.y * ratioCorrection; 
		}

		
		transform.position = new Vector3(x, y, transform.position.z);
	}
	
	public enum ePositionMode
	{
		VERTICAL,
		HORIZONTAL,
		BOTH,
	}
	
	/// <summary>
	/// The Optional and DefaultParameterValue attributes let callers omit positionMode, which then
	/// defaults to HORIZONTAL.
	/// </summary>
	public static Vector3 Adapt(Vector3 toAdapt, [Optional, DefaultParameterValue(ePositionMode.HORIZONTAL)]ePositionMode positionMode)
	{
		float x = toAdapt.x;
		float y = toAdapt.y;

		float ratio = Resolution.Width / Resolution.Height;
		
		float screenRatio = (float)Screen.width / (float)Screen.height;
		
		float ratioCorrection = screenRatio / ratio;

		if (positionMode == ePositionMode.HORIZONTAL || positionMode == ePositionMode.BOTH)
		{
			x = toAdapt.x * ratioCorrection; 
		}
		
        if (positionMode == ePositionMode.VERTICAL || positionMode == ePositionMode.BOTH)
		{
			y = toAdapt.y * ratioCorrection; 
		}

		return new Vector3(x, y, toAdapt.z); 
	}
}
