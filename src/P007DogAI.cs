/*
 * Drives the dog in a frisbee scene from events raised by P007Scene_. Awake plays idle, and 0.5
 * seconds later WaitForInit subscribes to the scene, so P007Scene_ must be assigned before then. A
 * rotate event plays Play_Wait01 and then loops Play_Wait02. An emit event plays Play_Wait03, and
 * 0.6 seconds after it ends the dog rushes while OnTick chases the frisbee every tick. When the
 * frisbee hits, the dog hops, takes the frisbee in its mouth, turns, runs off while the screen
 * goes white, and then resets to its start pose.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class P007DogAI : Dog {
	
	protected UnityEngine.NavMeshAgent mAgent;
	
	protected bool bFindFrisbee;
	
	protected UISprite mScrenWhite;

    public event DogEvent OnEventCompleted;

    public delegate void DogEvent();
	
	protected Vector3 mStartPos = Vector3.zero;
	
	public static P007DogAI Generate (int key, GameObject parent)
	{
		return Generate(key, parent, Vector3.zero);
	}
	
	public static P007DogAI Generate (int key, GameObject parent, Vector3 offset)
	{
		
		return Generate<P007DogAI>(key, parent, offset);
		
	}
	
	public static P007DogAI Replace (int key, GameObject replaceTarget, bool autoDesrotyTarget = true)
	{
		return Replace<P007DogAI>(key, replaceTarget, autoDesrotyTarget);
	}
	
	public P007Scene P007Scene_
	{
		get;set;
	}
	
	protected override void SuperAwake()
	{		
		base.SuperAwake();

		StartPlayAnimation();

        Invoke("WaitForInit", 0.5f);
	}

	protected override void SuperStart ()
	{
		base.SuperStart();
		
	}
	
	protected void WaitForInit ()
	{
		P007Scene_.OnEventDogRotate 	+= OnEventDogRotate;
		P007Scene_.OnEventEmitFrisbee 	+= OnEventEmitFrisbee;
		P007Scene_.OnEventFrisbeeHitDog	+= OnEventFrisbeeHitDog;
		// The start position is captured here and restored at the end of each catch.
		mStartPos = this.gameObject.transform.position;
		this.gameObject.GetComponent<BoxCollider>().size = new Vector3(0.5f, 1.5f, 0.5f);
	}
	
	protected override void OnTick ()
	{
		base.OnTick();
		
		if (bFindFrisbee) {
			DogFollowFrisbee();
		}
	}
	
	#region Logics
	protected void StartPlayAnimation ()
	{
        PlayAnimation("Idle_01", WrapMode.Loop, 0.3f, 0.9f);
	}
	
	protected void OnEventDogRotate ()
	{
		PlayAnimation("Play_Wait01", WrapMode.Once, 0.3f, 0.9f);
		// Completion handlers remove themselves, so each one runs once per event.
		OnAnimationCompleted += OnAniWait01Completed;
	}
	
	protected void OnEventEmitFrisbee ()
	{
		PlayAnimation("Play_Wait03", WrapMode.Once, 0.3f, 0.9f);
		OnAnimationCompleted += OnAniWait03Completed;
	}

	protected void OnAniWait01Completed ()
	{
		PlayAnimation("Play_Wait02", WrapMode.Loop, 0.3f, 0.9f);
		OnAnimationCompleted -= OnAniWait01Completed;
	}
	
	protected void OnAniWait03Completed ()
	{
		OnAnimationCompleted -= OnAniWait03Completed;
		Invoke("WaitForFindFrisbee", 0.6f);
	}
	
	protected void WaitForFindFrisbee ()
	{
		PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.6f);
		bFindFrisbee = true;
	}
	
	protected void OnEventFrisbeeHitDog ()
	{
		WaitForJump();
	}
	
	protected void WaitForJump ()
	{
		bFindFrisbee = false;
		
		TweenParms tp = new TweenParms();
		// The 0.45 hop on local x starts after 0.35 seconds and lasts 0.29, while WaitForEat runs
		// at 0.2, so the frisbee is attached before the hop begins.
		tp.Delay(0.35f);
		tp.Prop("localPosition", this.gameObject.transform.localPosition + new Vector3(0.45f, 0, 0));
		tp.OnComplete(delegate {});
		HOTween.To(this.gameObject.transform, 0.29f, tp);
		
		Invoke("WaitForEat", 0.2f);
	}
	
	protected void WaitForEat ()
	{
		
		Common.PlaySoundEffect("P007:004");
		Common.PlaySoundEffect("P007:009");
		
		
		// Removing P007ThrowObj and parenting the frisbee under DogMouthPos with a reset local
		// transform makes it move with the mouth from then on.
		Destroy(P007Scene_.TmpFrisbee.GetComponent<P007ThrowObj>());
		P007Scene_.TmpFrisbee.transform.parent 			= P007Scene_.DogMouthPos.transform;
		P007Scene_.TmpFrisbee.transform.localPosition 	= Vector3.zero;
		P007Scene_.TmpFrisbee.transform.localEulerAngles= Vector3.zero;
		P007Scene_.TmpFrisbee.transform.localScale		= Vector3.one;
		
        PlayAnimation("Walk", WrapMode.Loop, 0.3f, 0.9f);
		DogRotate(180, delegate {
			
			// Show Screen White
			P007Scene_.ShowScreenWhite();
			
            PlayAnimation("Run", WrapMode.Loop, 0.3f, 0.9f);
			TweenParms tp = new TweenParms();
			tp.Prop("position", this.gameObject.transform.position + new Vector3(-0.8f, 0f, 0));
			tp.Ease(EaseType.Linear);
			tp.OnComplete(delegate {

				this.gameObject.transform.position = mStartPos;
				if (P007Scene_.mThowCount >= 20) {
					// With 20 or more throws the dog ends facing yaw 150 - 264 = -114, and
					// otherwise it faces 90.
					this.gameObject.transform.localEulerAngles = new Vector3(0, 150 - 264, 0);
				}
				else {
					this.gameObject.transform.localEulerAngles = new Vector3(0, 90, 0);
				}
	            PlayAnimation("Idle_01", WrapMode.Loop, 0.3f, 0.9f);
			});
			HOTween.To(this.gameObject.transform, 0.8f , tp);
			
		});
		
	}

	
	
	#endregion
	
	#region DogMove
	protected void DogRotate (float angle, TweenDelegate.TweenCallback call)
	{
		TweenParms tp = new TweenParms();
		// Adds angle to the current yaw over one second at a linear rate, then runs call, and
		// WaitForEat passes 180 to turn the dog around.
		tp.Prop("localEulerAngles", this.gameObject.transform.localEulerAngles + new Vector3(0, angle, 0));
		tp.Ease(EaseType.Linear);
		tp.OnComplete(call);
		HOTween.To(this.gameObject.transform, 1.0f, tp);
		
	}
	
	protected void DogFollowFrisbee ()
	{
		TweenParms tp = new TweenParms();
		// Every tick starts a new 0.3 second tween toward a point 0.6 to the right of the frisbee
		// on x, keeping the dog's own height and depth.
		tp.Prop("position", new Vector3(P007Scene_.TmpFrisbee.transform.position.x + 0.6f, this.gameObject.transform.position.y,this.gameObject.transform.position.z));
		tp.OnComplete(delegate {
		});
		HOTween.To(this.gameObject.transform, 0.3f, tp);
	}
	#endregion
}
