/*
 * Plays the "open" or "close" animation on the child named "Loading". Alongside it runs a
 * one-second localScale tween to one, and that tween's completion fires the callback. The callback
 * therefore always fires after one second, whatever duration is passed.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LoadingFade01 : LoadingFade
{
	protected GameObject mLoadingPage;
	
	void Awake()
	{
		mLoadingPage = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "Loading");
	}
	
	public static LoadingFade01 Create(GameObject loadingRoot)
	{
		return loadingRoot.AddComponent<LoadingFade01>();
	}
	
	public override void FadeIn(float duration,  TweenDelegate.TweenCallback callback)
	{
		HOTween.Kill(mLoadingPage.transform);
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", Vector3.one);
		parms.OnComplete(callback);
		HOTween.To(mLoadingPage.transform, 1, parms);
		mLoadingPage.animation.Play("open");
	}
	
	public override void FadeOut(float duration,  TweenDelegate.TweenCallback callback)
	{
		HOTween.Kill(mLoadingPage.transform);
		TweenParms parms = new TweenParms();
		parms.Prop("localScale", Vector3.one );
		parms.OnComplete(callback);
		HOTween.To(mLoadingPage.transform, 1, parms);
		mLoadingPage.animation.Play("close");
	}
}
