using UnityEngine;

/// <summary>
/// A board (a unit quad in its local XY plane) with a paint mask: DrawPoint paints a brush of the
/// given size (board units) at a world position, with the brush shader set by SetPaintBrushShader.
/// P002's fog board is wiped this way.
/// </summary>
public class LBDrawingboard : MonoBehaviour
{
	public int Resolution = 64;

	protected float[,] mMask;
	protected Material mBrush;
	protected int mPainted = 0;

	/// <summary>Share of the board painted so far.</summary>
	public float PaintedRatio
	{
		get { return mMask == null ? 0f : (float)mPainted / (Resolution * Resolution); }
	}

	public void SetPaintBrushShader(string shader)
	{
		mBrush = new Material(Shader.Find(shader));
	}

	public void DrawPoint(Vector3 pos, Color color, Vector2 size)
	{
		if (mMask == null)
			mMask = new float[Resolution, Resolution];
		if (mBrush != null)
			mBrush.color = color;
		Vector3 local = transform.InverseTransformPoint(pos);
		float u = local.x + 0.5f, v = local.y + 0.5f;
		float ru = size.x * 0.5f, rv = size.y * 0.5f;
		for (int x = 0; x < Resolution; x++)
		{
			for (int y = 0; y < Resolution; y++)
			{
				float du = ((x + 0.5f) / Resolution - u) / ru;
				float dv = ((y + 0.5f) / Resolution - v) / rv;
				if (du * du + dv * dv > 1f || mMask[x, y] >= color.a)
					continue;
				if (mMask[x, y] <= 0f)
					mPainted++;
				mMask[x, y] = Mathf.Max(mMask[x, y], color.a);
			}
		}
	}
}
