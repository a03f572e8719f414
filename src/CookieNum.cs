/*
 * A UI counter that eases a shown number toward a target value. Generate builds the prefab under
 * the top-right screen anchor and adds this component, and Start finds the label and icon and sets
 * the target from mCount. PlusCount raises mCount, refreshes the target, and floats a tinted copy
 * of the label upward that fades in, then out. Update moves mValue toward ResultValue once every
 * TickTime seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class CookieNum : MonoBehaviour {
	private static Holoville.HOTween.Core.TweenDelegate.TweenCallback gg;
	
	public UILabel Number;
	public float TickTime = 0.1f;
	public float JumpyFactor = 0.2f;
	public GameObject BiscuitIcon;
	public int mCount;

	protected int mValue;
	protected float mTickDelta;
	
	public int ResultValue;

	public static CookieNum Generate()
    {
        var CookieNum = WJUtils.InstantiatePrefab("UI/Game/Prefabs/CookieNum", GameObject.Find("Screen_TopRight"), true);
        CookieNum.transform.localPosition = new Vector3(200, -50, 0);
        
        return CookieNum.AddComponent<CookieNum>();
    }
	private void Start()
	{
        Number 			= WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Num").GetComponent<UILabel>();
		BiscuitIcon 	= WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "PR_Cookie");
		
		ResultValue = GetCount();
	}

	public int GetCount()
	{
		return mCount;
	}

	public void SetCount(int value)
	{
		// The target is always read from mCount.
		ResultValue = GetCount();
	}

	public void PlusCount(int count, Color color, string prefix = "+", float offset = 60)
	{
		mCount += count;

		SetCount(GetCount() + count);
		var go = Instantiate(Number.gameObject) as GameObject;
		go.transform.parent = Number.transform.parent;
		go.layer = Number.gameObject.layer;
		go.transform.localPosition = Number.transform.localPosition + new Vector3(0,-10,0);
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
		var label = go.GetComponent<UILabel>();
		// Removes these components from the copy so that only the tweens below animate it.
		Destroy(go.GetComponent<JumpyNumber>());
		Destroy(go.GetComponent<TweenColor>());
		label.text = prefix + Mathf.Abs(count);
		label.color = color;
		// Starts nearly transparent so the alpha tween can fade it in.
		label.alpha = 0.01f;

		var parms = new TweenParms().Prop("localPosition", label.transform.localPosition + new Vector3(0, offset, 0));
		HOTween.To(label.transform, .3f, parms);

		parms = new TweenParms().Prop("alpha", 1f);
		
		// After the 0.15 s fade-in, a second 0.15 s fade-out runs, and then the copy is destroyed.
		parms.OnComplete(() => {
			SetCount(GetCount() + count);

			parms = new TweenParms().Prop("alpha", .01f);
			parms.OnComplete(() => {
				Destroy(label.gameObject);
			});
			HOTween.To(label, .15f, parms);
		});
		HOTween.To(label, .15f, parms);
	}

	public void ShowBiscuitIcon()
	{
		TweenParms parms = new TweenParms().Prop("localScale", 300 * Vector3.one * 1.15f).Ease(EaseType.EaseOutCubic);

		parms.OnComplete(() => {
			// Stops any scale tween still running on the icon before it settles back from 1.15 ×
			// 300 to 300.
			HOTween.Kill(BiscuitIcon.transform);

            TweenParms parms2 = new TweenParms().Prop("localScale", (300 * Vector3.one));
            HOTween.To(BiscuitIcon.transform, .15f, parms2);
		});

		HOTween.To(BiscuitIcon.transform, .15f, parms);
	}
	
	void Update ()
	{
		mTickDelta += Time.deltaTime;
		if(mTickDelta > TickTime)
		{
			mTickDelta = 0;
			if(ResultValue != mValue)
			{
				int diff = ResultValue - mValue;
				// The step is a JumpyFactor share of the gap and at least 1. With a gap of 50 and
				// a factor of 0.2, it is 10, then 8. With a gap of 3, it is 0.6, which becomes 1.
				int tick = Mathf.Max(1, (int)(Mathf.Abs(diff) * JumpyFactor));
				// diff / |diff| is ±1, so the step moves toward the target.
				tick *= diff / Mathf.Abs(diff);
				mValue += tick;
			}
			Number.text = "" + mValue.ToString();
		}
	}
	
	/// <summary>
	/// Sets the shown value directly, and Update then counts from it toward ResultValue.
	/// </summary>
	public void SetCurValue(int v)
	{
		mValue = v;
	}
	
	public void Show()
	{
		TweenParms parms = new TweenParms().Prop("localPosition", new Vector3(-100,-40,0)).Ease(EaseType.EaseOutBack);
		parms.OnComplete(() => {
		});

		HOTween.To(gameObject.transform, .5f, parms);
	}
}
