using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// On the sample plane: knows how many texture pixels make one world unit of the plane, and zooms
/// the camera in on a part of the sample.
/// </summary>
public class Zoom : MonoBehaviour {

	/// <summary>
	/// Texture pixels per world unit of the plane. PlayerController divides pixel radii by it to
	/// scale icons and circles.
	/// </summary>
	public float referenceSize = 1;
	public float zoomTime = 0.5f;

	public void Setup() {
		Texture texture = GetComponent<Renderer>().material.mainTexture;
		Setup(texture.width, texture.height);
	}

	/// <summary>
	/// For a new sample of width x height pixels: sets referenceSize and brings the camera back to
	/// the whole sample.
	/// </summary>
	public void Setup(int width, int height) {
		Bounds bounds = GetComponent<Collider>().bounds;
		referenceSize = width / bounds.size.x;

		Camera camera = Camera.main;
		camera.transform.position = new Vector3(bounds.center.x, bounds.center.y, camera.transform.position.z);
		float aspect = (float)Screen.width / Screen.height;
		camera.orthographicSize = Mathf.Max(bounds.size.y / 2, bounds.size.x / 2 / aspect);
	}

	/// <summary>
	/// The camera is already centred on (x, y): the view narrows until about size texture pixels
	/// fill its height, then the pie menu opens.
	/// </summary>
	public void ZoomIn(float x, float y, float size) {
		HOTween.To(Camera.main, zoomTime, new TweenParms()
			.Prop("orthographicSize", size / referenceSize / 2)
			.Ease(EaseType.EaseInOutCubic)
			.OnComplete(openPieMenu));
	}

	void openPieMenu() {
		Camera.main.GetComponent<PlayerController>().showPieMenu = true;
	}
}
