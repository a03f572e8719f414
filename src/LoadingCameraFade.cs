/*
 * Fades the loading camera's image by blitting every frame through a material whose colour alpha
 * is tweened. FadeIn raises alpha to 1 over twice the given duration, and FadeOut lowers it to 0
 * over the given duration. Each first kills any running tween on the material, so the two never
 * overlap.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LoadingCameraFade : LoadingFade
{
	protected Material mMat;
	
	void Awake()
	{
		mMat = new Material(Shader.Find("LBShader/Color"));
		mMat.color = new Color(1, 1, 1, 0);
	}
	
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination, mMat);
	}
	
	public static LoadingCameraFade Create(GameObject loadingRoot)
	{
		return WJUtils.FindGameObjectByNameInAllChildren(loadingRoot, "Camera").AddComponent<LoadingCameraFade>();
	}
	
	public override void FadeIn(float duration,  TweenDelegate.TweenCallback callback)
	{
		HOTween.Kill(mMat);
		TweenParms parms = new TweenParms();
		parms.Prop("color", new Color(1, 1, 1, 1));
		parms.OnComplete(callback);
		HOTween.To(mMat, duration * 2, parms);
	}
	
	public override void FadeOut(float duration,  TweenDelegate.TweenCallback callback)
	{
		HOTween.Kill(mMat);
		TweenParms parms = new TweenParms();
		parms.Prop("color", new Color(1, 1, 1, 0));
		parms.OnComplete(callback);
		HOTween.To(mMat, duration, parms);
	}
}
