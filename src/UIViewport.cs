using UnityEngine;

/// <summary>
/// Viewport camera sample script. Should be added to a camera that will be used as a viewport.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	private Camera mCam;
	
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) 
		{
			sourceCamera = Camera.main;
		}
	}
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Screen-space corners become a normalized viewport rect from 0 to 1, with the
				// bottom-right corner's y as the rect's bottom. For example, on a 1000x500 screen
				// with tl at (100,400) and br at (300,100), the rect is x 0.1, y 0.2, width 0.2,
				// height 0.6.
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
				// The orthographic size scales with the rect's height, so content keeps its world
				// scale when the viewport shrinks. With fullSize 1 and height 0.6, the size is
				// 0.6.
				float size = fullSize * rect.height;

				// Only change these values if they actually changed
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				// Hiding the top-left anchor turns the viewport camera off. The bottom-right
				// anchor's active state is never checked.
				mCam.enabled = false;
			}
		}
	}
}
