// Stand-in for the 2D Toolkit add-on (tk2d): written from the game's callers, not the add-on's source.
using UnityEngine;

// Drives the Camera on its object: orthographicSize = nativeOrthoSize / ZoomFactor.
public class tk2dCamera : MonoBehaviour
{
	public float nativeOrthoSize = 3.6f;
	float zoom = 1f;

	public float ZoomFactor { get { return zoom; } set { zoom = value; Apply(); } }

	void Awake() { Apply(); }
	void Start() { Apply(); }
	void Apply()
	{
		Camera c = GetComponent<Camera>();
		if (c != null && zoom != 0f) c.orthographicSize = nativeOrthoSize / zoom;
	}
}

// Keeps its object at a point of AnchorCamera's view (each LateUpdate while enabled, or on
// ForceUpdateTransform); with no AnchorCamera it leaves the object where it is.
public class tk2dCameraAnchor : MonoBehaviour
{
	public enum Anchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public Anchor AnchorPoint = Anchor.MiddleCenter;
	public Camera AnchorCamera;

	void LateUpdate() { ForceUpdateTransform(); }
	public void ForceUpdateTransform()
	{
		if (AnchorCamera == null) return;
		int i = (int)AnchorPoint;
		Vector3 p = AnchorCamera.ScreenToWorldPoint(new Vector3((i % 3) * 0.5f * Screen.width, (1f - (i / 3) * 0.5f) * Screen.height, 0f));
		transform.position = new Vector3(p.x, p.y, transform.position.z);
	}
}

public class tk2dUIMask : MonoBehaviour { }

// Text is only stored: nothing is drawn, so Commit has nothing to rebuild.
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public void Commit() { }
}
