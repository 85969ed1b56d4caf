using UnityEngine;

/// <summary>
/// Base of the game's screen objects. _pos is the object's place in the 2048x1536 reference screen,
/// and initPosition puts the object there on the real screen.
/// </summary>
public class Entity : MonoBehaviour
{
	public Vector2 _pos;

	/// <summary>
	/// A _pos left at zero takes the place the scene gave the object, so initPosition brings the
	/// object back there rather than to the corner.
	/// </summary>
	protected virtual void Start()
	{
		if (_pos.x == 0 && _pos.y == 0)
			_pos = new Vector2(transform.position.x * Resolution.Width / Screen.width, transform.position.y * Resolution.Height / Screen.height);
		else
			initPosition();
	}

	protected virtual void Update()
	{
	}

	public void initPosition()
	{
		transform.position = adaptPosition(_pos.x, _pos.y, transform.position.z);
	}

	/// <summary>
	/// Converts reference coordinates to screen coordinates; z is kept.
	/// </summary>
	public static Vector3 adaptPosition(float x, float y, float z)
	{
		return new Vector3(x * Screen.width / Resolution.Width, y * Screen.height / Resolution.Height, z);
	}
}
