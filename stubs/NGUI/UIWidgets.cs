// Replacement of NGUI 3.x widgets (global namespace, as NGUI is): rects, widgets, sprites, labels,
// panels, progress bars and sliders keep their values (text, spriteName, fillAmount, value
// clamped to 0..1, alpha, colour, depth, size) without drawing anything.
using UnityEngine;

public class UIAtlas : MonoBehaviour { }

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Pivot mPivot = Pivot.Center;

	/// <summary>When set, a BoxCollider on the widget follows its size.</summary>
	public bool autoResizeBoxCollider;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int raycastDepth { get { return mDepth; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); ResizeCollider(); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); ResizeCollider(); } }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>Sprites take their art's pixel size; blank art keeps the current size.</summary>
	public virtual void MakePixelPerfect() { }

	void ResizeCollider()
	{
		if (!autoResizeBoxCollider) return;
		BoxCollider[] boxes = GetComponents<BoxCollider>();
		if (boxes.Length > 0) boxes[0].size = new Vector3(mWidth, mHeight, 0f);
	}

	void Start() { ResizeCollider(); }
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName = string.Empty;
	UIAtlas mAtlas;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = string.Empty;

	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	public Vector2 clipOffset;
	public Vector4 baseClipRegion;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public void SetRect(float x, float y, float width, float height) { baseClipRegion = new Vector4(x, y, width, height); }
}

public class UIProgressBar : UIWidget
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }
