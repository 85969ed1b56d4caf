/*
 * Once at start, stretches this object's local scale along x, y or both by the screen aspect ratio
 * divided by the Resolution ratio. The default mode is BOTH, and z is left unchanged.
 */
using UnityEngine;

[AddComponentMenu("Telritia/Utils/NGUI/Scale")]
public class NGUI_Scale : MonoBehaviour
{
	public eScaleMode	ScaleMode = eScaleMode.BOTH;
	
	void Start() 
	{
		float ratio = Resolution.Width / Resolution.Height;
		
		float screenRatio = (float)Screen.width / (float)Screen.height;
		float newX = transform.localScale.x;
		float newY = transform.localScale.y;
		
		// Example: a design ratio of 1.5 on a 2.0 screen gives 1.333, so a scale of (1, 1) becomes
		// (1.333, 1.333) in BOTH mode.
		float ratioCorrection = screenRatio / ratio;
			
		if (ScaleMode == eScaleMode.HORIZONTAL || ScaleMode == eScaleMode.BOTH)
		{
			newX = transform.localScale.x * ratioCorrection;
		}
		
		if (ScaleMode == eScaleMode.VERTICAL || ScaleMode == eScaleMode.BOTH)
		{
			newY = transform.localScale.y * ratioCorrection; 
		}

		transform.localScale = new Vector3(newX, newY, transform.localScale.z);
	}
	
	public void TestFunction()
	{
		
	}
	
	public enum eScaleMode
	{
		VERTICAL,
		HORIZONTAL,
		BOTH,
	}
}
