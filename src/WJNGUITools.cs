using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// NGUI helpers of the framework.
/// </summary>
public static class WJNGUITools
{
	/// <summary>
	/// Scrolls the view's content a little to the left after the delay and springs it back, once,
	/// to show that it can be scrolled; speed is the spring's strength.
	/// </summary>
	public static void ScrollViewAutoScroll(UIScrollView scrollView, float speed, float delay)
	{
		if (scrollView == null)
		{
			return;
		}
		GameObject panel = scrollView.gameObject;
		Vector3 rest = panel.transform.localPosition;
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", rest + new Vector3(-120f, 0f, 0f));
		parms.Ease(EaseType.EaseOutCubic);
		parms.Delay(delay);
		parms.OnComplete(delegate()
		{
			SpringPanel.Begin(panel, rest, speed);
		});
		HOTween.To(panel.transform, 0.4f, parms);
	}
}
