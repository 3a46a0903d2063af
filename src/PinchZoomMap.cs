/*
 * Zooms the attached camera each frame from a two-finger pinch or the mouse scroll wheel, with
 * pinch taking priority over the wheel. Orthographic cameras change orthographicSize and
 * perspective cameras change fieldOfView. Every change is clamped to that mode's min/max fields,
 * and each input kind has its own speed field.
 */
using UnityEngine;

public class PinchZoomMap : MonoBehaviour
{
	public float perspectiveZoomSpeed_touch = 0.5f;

	public float perspectiveZoomSpeed_scrollwheel = 5f;

	public float minPerspectiveFOV = 10f;

	public float maxPerspectiveFOV = 66f;

	public float orthoZoomSpeed_touch = 0.01f;

	public float orthoZoomSpeed_scrollwheel = 0.1f;

	public float minOrthoSize = 1f;

	public float maxOrthoSize = 4.279998f;

	/// <summary>
	/// Currently accepts every input, so none of the zoom paths below are ever skipped.
	/// </summary>
	private bool IsInputCollisionOnMap()
	{
		return true;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.touchCount == 2)
		{
			if (!IsInputCollisionOnMap())
			{
				return;
			}
			Touch firstTouch = Input.GetTouch(0);
			Touch secondTouch = Input.GetTouch(1);
			// Subtracting this frame's movement gives each finger's position in the previous
			// frame.
			Vector2 firstPrevPosition = firstTouch.position - firstTouch.deltaPosition;
			Vector2 secondPrevPosition = secondTouch.position - secondTouch.deltaPosition;
			float prevDistance = (firstPrevPosition - secondPrevPosition).magnitude;
			float currentDistance = (firstTouch.position - secondTouch.position).magnitude;
			// Positive when the fingers move together, which zooms out. Example: fingers were 300
			// px apart and are now 200 px apart, so the delta is 100. That adds 1 to an
			// orthographic size or 50 degrees to the field of view before clamping.
			float distanceDelta = prevDistance - currentDistance;
			if (GetComponent<Camera>().orthographic)
			{
				GetComponent<Camera>().orthographicSize += distanceDelta * orthoZoomSpeed_touch;
				// Max then Min together clamp the size to the range from minOrthoSize to
				// maxOrthoSize.
				GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, minOrthoSize);
				GetComponent<Camera>().orthographicSize = Mathf.Min(GetComponent<Camera>().orthographicSize, maxOrthoSize);
			}
			else
			{
				GetComponent<Camera>().fieldOfView += distanceDelta * perspectiveZoomSpeed_touch;
				GetComponent<Camera>().fieldOfView = Mathf.Clamp(GetComponent<Camera>().fieldOfView, minPerspectiveFOV, maxPerspectiveFOV);
			}
		}
		else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
		{
			if (!IsInputCollisionOnMap())
			{
				return;
			}
			if (GetComponent<Camera>().orthographic)
			{
				GetComponent<Camera>().orthographicSize += orthoZoomSpeed_scrollwheel;
				GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, minOrthoSize);
				GetComponent<Camera>().orthographicSize = Mathf.Min(GetComponent<Camera>().orthographicSize, maxOrthoSize);
			}
			else
			{
				GetComponent<Camera>().fieldOfView += perspectiveZoomSpeed_scrollwheel;
				GetComponent<Camera>().fieldOfView = Mathf.Clamp(GetComponent<Camera>().fieldOfView, minPerspectiveFOV, maxPerspectiveFOV);
			}
		}
		else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
		{
			if (!IsInputCollisionOnMap())
			{
				return;
			}
			if (GetComponent<Camera>().orthographic)
			{
				GetComponent<Camera>().orthographicSize -= orthoZoomSpeed_scrollwheel;
				GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, minOrthoSize);
				GetComponent<Camera>().orthographicSize = Mathf.Min(GetComponent<Camera>().orthographicSize, maxOrthoSize);
			}
			else
			{
				GetComponent<Camera>().fieldOfView -= perspectiveZoomSpeed_scrollwheel;
				GetComponent<Camera>().fieldOfView = Mathf.Clamp(GetComponent<Camera>().fieldOfView, minPerspectiveFOV, maxPerspectiveFOV);
			}
		}
	}
}
