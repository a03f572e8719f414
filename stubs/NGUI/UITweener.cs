// Replacement of NGUI 3.x tweeners: while enabled they move from "from" to "to" over duration
// (Once, Loop or PingPong) on the engine's simulated time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	float mTime;

	void OnEnable() { mTime = 0f; }

	void Update()
	{
		mTime += Time.deltaTime;
		float t = mTime - delay;
		if (t < 0f) return;
		float f = duration > 0f ? t / duration : 1f;
		// A Once tween stops here without any event, while NGUI's UITweener then runs its
		// onFinished delegates.
		if (style == Style.Once && f >= 1f) { OnUpdate(1f); enabled = false; return; }
		if (style == Style.Loop) f -= Mathf.Floor(f);
		else if (style == Style.PingPong) { f = Mathf.Repeat(f, 2f); if (f > 1f) f = 2f - f; }
		OnUpdate(f);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float f)
	{
		// Only a widget is tinted here, while NGUI's TweenColor can also tint a light or a
		// material.
		UIWidget[] widgets = GetComponents<UIWidget>();
		if (widgets.Length > 0) widgets[0].color = Color.Lerp(from, to, f);
	}
}
