/*
 * Shows a hit counter as a slider that fades in on each change and fades out again. Generate
 * instantiates the prefab under Screen_Top and adds this component, and Start finds the Slider and
 * Back02 children and makes both nearly invisible at zero. Each Value set restarts the fade-in,
 * fill and delayed fade-out, while Hide schedules OnHide to fade everything and destroy the
 * object.
 */
using UnityEngine;
using Holoville.HOTween;

public class P006ProgressBar : MonoBehaviour {

	protected UISlider				mSlider;
	protected UISprite				mIcon;
	
	public int MaxValue = 8;
	protected int		mValue;
	public  int Value
	{
		set {
			// With MaxValue 8, setting 3 stores 3 and fills to 0.375, and setting 10 stores 8 and
			// fills to 1.
			mValue = Mathf.Clamp(value , 0 , MaxValue);
			float Proportion = (float)mValue / (float)MaxValue;
			
			// Killing the running tweens first lets a quick second update restart the cycle, so an
			// earlier fade-out does not fight the new fade-in.
			HOTween.Kill(mSlider);
			HOTween.Kill(mIcon);
			HOTween.To(mIcon, 0.3f, "alpha", 1	, false, EaseType.Linear, 0f);
			HOTween.To(mIcon, 0.3f, "alpha", 0.01f	, false, EaseType.Linear, 2f);
			HOTween.To(mSlider, 0.3f, "value", Proportion	, false, EaseType.EaseOutBack, 0.2f);
			
			HOTween.To(mSlider, 0.3f, "alpha", 1	, false, EaseType.Linear, 0f);
			HOTween.To(mSlider, 0.3f, "alpha", 0.01f	, false, EaseType.Linear, 2.0f);
		}
		get {
			return mValue;
		}
	}
	
	public bool IsCompleted ()
	{
		return (mValue >= MaxValue);
	}
	
	public static P006ProgressBar Generate (int maxValue)
	{

		GameObject go = WJUtils.InstantiatePrefab("UI/Game/Prefabs/P006ProgressBar", GameObject.Find("Screen_Top"), true);
		P006ProgressBar pc = go.AddComponent<P006ProgressBar>();
		pc.MaxValue = maxValue;
		return pc;
	}
	
	public void Hide (float delay)
	{
		// Cancelling first means only the latest Hide delay counts.
		this.CancelInvoke("OnHide");
		this.Invoke("OnHide", delay);
	}

	protected void OnHide ()
	{
		HOTween.Kill(mSlider);
		TweenParms tp = new TweenParms();
		tp.Prop("alpha", 0.01f);
		tp.OnComplete(delegate { Destroy(gameObject); });
		HOTween.To(mSlider, 0.3f, tp);
		
		HOTween.Kill(mIcon);
		HOTween.To(mIcon, 0.3f, "alpha", 0.01f	, false, EaseType.Linear, 0f);
		
	}

	// Use this for initialization
	void  Start ()
	{
		mSlider = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Slider").GetComponent<UISlider>();
		mSlider.value = 0;
		mSlider.alpha = 0.01f;
		mIcon = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Back02").GetComponent<UISprite>();
		mIcon.alpha = 0.01f;
	}
}
