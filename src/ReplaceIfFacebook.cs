/*
 * Moves this entity to a preset position and destroys the listed objects if a Facebook session is
 * valid, checking only once on the first frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplaceIfFacebook : MonoBehaviour
{
	public Vector2	_value;
	public List<GameObject> _toDestroy;

	private bool _done;

	private void Update()
	{
		if (_done == true)
			return;
		Entity entity = transform.GetComponent<Entity>();
		// The flag is set before the session check, so if there is no session on that frame, the
		// check is never repeated.
		_done = true;
		if (FacebookCombo.isSessionValid()) {

			if (_toDestroy != null) {
				foreach (GameObject current in _toDestroy) {
					UnityEngine.Object.Destroy(current);
				}
			}

			entity._pos = _value;
			entity.initPosition();
		}
	}
}
