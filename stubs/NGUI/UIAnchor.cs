// Replacement of NGUI 3.x UIAnchor: keeps its object at a side of the UI camera's view, moved by
// pixelOffset; with runOnlyOnce it places itself once and turns off. PixelOffsetX is the
// project's addition that MainScene tweens.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public bool runOnlyOnce = true;
	public Vector2 pixelOffset = Vector2.zero;

	public float PixelOffsetX { get { return pixelOffset.x; } set { pixelOffset.x = value; } }

	void Update()
	{
		Camera cam = UICamera.mainCamera;
		if (cam == null) return;
		float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
			: (side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? 1f : 0.5f);
		float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
			: (side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f);
		Vector3 screen = new Vector3(x * Screen.width + pixelOffset.x, y * Screen.height + pixelOffset.y, 0f);
		Vector3 world = cam.ScreenToWorldPoint(screen);
		world.z = transform.position.z;
		transform.position = world;
		if (runOnlyOnce) enabled = false;
	}
}
