using UnityEngine;

/// <summary>
/// A character or prop driven by its legacy Animation: it plays clips and tells when each loop of
/// the current clip is done (at eventTime of the loop, so a cross-fade can begin before the end),
/// and calls OnTick every frame.
/// </summary>
public class Entity : MonoBehaviour
{
	public delegate void AnimationCompleted();
	public delegate void AnimationCompletedWithName(string name, Entity sender, int loopTimes);

	public event AnimationCompleted OnAnimationCompleted;
	public event AnimationCompletedWithName OnAnimationCompletedWithName;

	protected string mCurAnimation = null;
	protected WrapMode mCurWrapMode = WrapMode.Once;
	/// <summary>Part of each loop (0..1) after which that loop counts as done.</summary>
	protected float mEventTime = 1f;
	protected float mPlayTime = 0f;
	protected int mLoopTimes = 0;
	protected int mPlaySerial = 0;
	protected float mAnimationSpeed = 1f;

	protected string mDelayAnimation;
	protected WrapMode mDelayWrapMode;

	/// <summary>Speed of the current and later clips.</summary>
	public float AnimationSpeed
	{
		get { return mAnimationSpeed; }
		set
		{
			mAnimationSpeed = value;
			AnimationState state = CurrentState();
			if (state != null)
			{
				state.speed = value;
			}
		}
	}

	protected AnimationState CurrentState()
	{
		Animation anim = animation;
		return anim != null && mCurAnimation != null ? anim[mCurAnimation] : null;
	}

	/// <summary>Cross-fades to the clip over fadeLength seconds.</summary>
	public void PlayAnimation(string name, WrapMode wrapMode, float fadeLength, float eventTime)
	{
		Animation anim = animation;
		if (anim == null || anim[name] == null)
		{
			Debug.LogWarning(gameObject.name + " has no animation " + name);
			return;
		}
		AnimationState state = anim[name];
		state.wrapMode = wrapMode;
		state.speed = mAnimationSpeed;
		anim.CrossFade(name, fadeLength);
		mCurAnimation = name;
		mCurWrapMode = state.wrapMode == WrapMode.Default ? WrapMode.Once : state.wrapMode;
		mEventTime = Mathf.Clamp(eventTime, 0.01f, 1f);
		mPlayTime = 0f;
		mLoopTimes = 0;
		mPlaySerial++;
	}

	/// <summary>Cross-fades to the clip with the clip's own wrap mode.</summary>
	public void PlayAnimation(string name, float fadeLength, float eventTime)
	{
		PlayAnimation(name, WrapMode.Default, fadeLength, eventTime);
	}

	public void DelayPlayAnimation(float delay, string name, WrapMode wrapMode)
	{
		mDelayAnimation = name;
		mDelayWrapMode = wrapMode;
		CancelInvoke("PlayDelayedAnimation");
		Invoke("PlayDelayedAnimation", delay);
	}

	protected void PlayDelayedAnimation()
	{
		PlayAnimation(mDelayAnimation, mDelayWrapMode, 0.3f, 0.9f);
	}

	public void StopAnimation()
	{
		CancelInvoke("PlayDelayedAnimation");
		Animation anim = animation;
		if (anim != null)
		{
			anim.Stop();
		}
		mCurAnimation = null;
	}

	public bool IsPlaying(string name)
	{
		Animation anim = animation;
		return anim != null && anim.IsPlaying(name);
	}

	void Update()
	{
		TickAnimation();
		OnTick();
	}

	/// <summary>Counts the loops of the current clip and tells each one that is done.</summary>
	protected void TickAnimation()
	{
		AnimationState state = CurrentState();
		if (state == null || state.length <= 0f)
		{
			return;
		}
		mPlayTime += Time.deltaTime * Mathf.Abs(state.speed);
		float loops = mPlayTime / state.length - mEventTime;
		int done = loops < 0f ? 0 : (int)loops + 1;
		if (mCurWrapMode == WrapMode.Once || mCurWrapMode == WrapMode.ClampForever)
		{
			done = Mathf.Min(done, 1);
		}
		int serial = mPlaySerial;
		while (mLoopTimes < done && serial == mPlaySerial)
		{
			mLoopTimes++;
			if (OnAnimationCompletedWithName != null)
			{
				OnAnimationCompletedWithName(mCurAnimation, this, mLoopTimes);
			}
			if (OnAnimationCompleted != null)
			{
				OnAnimationCompleted();
			}
		}
	}

	/// <summary>Per-frame hook of subclasses.</summary>
	protected virtual void OnTick()
	{
	}
}
