using UnityEngine;

public class PlaceArrow : MonoBehaviour {

	public tk2dSprite	Wheel;

	// Use this for initialization
	void Start () 
	{
		// Places the arrow against the top edge of the wheel: the wheel's y, plus half the wheel's
		// height, plus half the arrow's height (bounds are in world space, already scaled).
		transform.position
			= new Vector3(Wheel.transform.position.x, 
		              Wheel.transform.position.y + (Wheel.renderer.bounds.size.y / 2.0f) + (renderer.bounds.size.y / 2.0f), 
		              transform.localPosition.z);
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
