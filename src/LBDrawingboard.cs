using UnityEngine;

/// <summary>
/// A board (a unit quad in its local XY plane) with a paint mask. DrawPoint takes a screen point:
/// where the main camera's ray through it meets the board's mesh collider, it paints a brush of the
/// given size (board units) with the brush shader set by SetPaintBrushShader. P002's fog board is
/// wiped this way while the finger moves; the scene turns the collider on only while a finger is down.
/// </summary>
public class LBDrawingboard : MonoBehaviour
{
	public int Resolution = 64;

	protected float[,] mMask;
	protected Material mBrush;

	public void SetPaintBrushShader(string shader)
	{
		mBrush = new Material(Shader.Find(shader));
	}

	public void DrawPoint(Vector3 pos, Color color, Vector2 size)
	{
		RaycastHit hit;
		MeshCollider board = GetComponent<MeshCollider>();
		if (!board.Raycast(Camera.main.ScreenPointToRay(pos), out hit, Mathf.Infinity))
		{
			return;
		}
		if (mMask == null)
		{
			mMask = new float[Resolution, Resolution];
		}
		if (mBrush != null)
		{
			mBrush.color = color;
		}
		Vector3 local = transform.InverseTransformPoint(hit.point);
		float u = local.x + 0.5f, v = local.y + 0.5f;
		float ru = size.x * 0.5f, rv = size.y * 0.5f;
		for (int x = 0; x < Resolution; x++)
		{
			for (int y = 0; y < Resolution; y++)
			{
				float du = ((x + 0.5f) / Resolution - u) / ru;
				float dv = ((y + 0.5f) / Resolution - v) / rv;
				if (du * du + dv * dv <= 1f)
				{
					mMask[x, y] = Mathf.Max(mMask[x, y], color.a);
				}
			}
		}
	}
}
