using UnityEngine;

/// <summary>
/// On the sample plane: scales the plane's parent, so the plane, its corners and its icons grow
/// together.
/// </summary>
public class PinchZoom : MonoBehaviour {

	/// <summary>
	/// For a new sample: the parent goes back to its own size, centred under the camera.
	/// </summary>
	public void setPlanePosition() {
		Transform parent = transform.parent;
		parent.localScale = Vector3.one;
		parent.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, parent.position.z);
	}

	/// <summary>
	/// Scales the parent to scale while point stays where it is on screen.
	/// </summary>
	public void scaleFromPosition(Vector3 scale, Vector3 point) {
		Transform parent = transform.parent;
		float factor = scale.x / parent.localScale.x;
		Vector3 fromPoint = parent.position - point;
		parent.localScale = scale;
		parent.position = new Vector3(point.x + fromPoint.x * factor, point.y + fromPoint.y * factor, parent.position.z);
	}
}
