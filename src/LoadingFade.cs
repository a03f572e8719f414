/*
 * Base for loading-screen transitions; FadeIn and FadeOut run one and then invoke the callback
 * when it finishes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public abstract class LoadingFade : MonoBehaviour 
{
	public abstract void FadeIn(float duration, TweenDelegate.TweenCallback callback);

	public abstract void FadeOut(float duration, TweenDelegate.TweenCallback callback);
}
