/*
 * Each frame, moves obj to the world point under the mouse, 10 units from the camera.
 */
using UnityEngine;

public class DragCotton : MonoBehaviour {
	[SerializeField]
	private GameObject obj;

	[SerializeField]
	private Camera _camera;


	private void Update()
	{
		var screen = Input.mousePosition;
		var loc = _camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 10));
		obj.transform.position = loc;
	}
}
