/*
 * Spawns and animates the princess in the frisbee scene. The static Generate and Replace methods
 * build CH_Princess with a box collider and a shadow, then add this component, and Replace also
 * takes over the target's place and local transform. Awake starts idle and, 0.5 seconds later,
 * subscribes to P007Scene_'s prepared and emit events, so P007Scene_ must be set before then. An
 * emit event plays Throw_03 once and returns to idle. A prepared event waits for the next
 * animation completion and then loops Frisbee_01.
 */
using UnityEngine;
using Holoville.HOTween;

public class P007PrincessAI : Entity {
	
	public delegate void PrincessEvent ();

	protected UnityEngine.NavMeshAgent mAgent;
	#region Generate
	protected static T Generate <T>(GameObject parent) where T : P007PrincessAI
	{
		return Generate<T>(parent, Vector3.zero);
	}
	
	protected static T Generate <T>(GameObject parent, Vector3 offset) where T : P007PrincessAI
	{
		GameObject go = WJUtils.InstantiatePrefab("Entities/Characters/Prefab/CH_Princess", parent, true);
		
		BoxCollider pc = go.AddComponent<BoxCollider>();
		pc.center = new Vector3(0, 0.25f, 0);
		pc.size = new Vector3(0.5f, 0.5f, 0.5f);
		
		GameObject s = WJUtils.InstantiatePrefab("Entities/Items/Prefab/Shadow_Dog", go, true);
		// The shadow sits just below the prefab's origin at 2.6 times its own scale.
		s.transform.localPosition = new Vector3(0, -0.072f, 0);
		s.transform.localScale = Vector3.one * 2.6f;
		
		go.transform.localPosition = offset;
		go.name = "Princess";
		
		T 	 d = null;
		d 	 = go.AddComponent<T>();
		
		return d;
	}
	
	protected static T Replace <T> (GameObject replaceTarget, bool autoDesrotyTarget = true) where T : P007PrincessAI
	{
		// Generating under the target's parent and copying its local position, rotation and scale
		// puts the princess exactly where the target was, so the target must have a parent.
		T d = Generate<T>(replaceTarget.transform.parent.gameObject);
		
		d.transform.localPosition 	= replaceTarget.transform.localPosition;
		d.transform.localRotation 	= replaceTarget.transform.localRotation;
		d.transform.localScale		= replaceTarget.transform.localScale;
		
		if (autoDesrotyTarget) {
			GameObject.Destroy(replaceTarget);
		}
		
		return d;
	}
	
	public static P007PrincessAI Generate (GameObject parent)
	{
		return Generate(parent, Vector3.zero);
	}
	
	public static P007PrincessAI Generate (GameObject parent, Vector3 offset)
	{
		return Generate<P007PrincessAI>(parent, offset);
	}
	
	public static P007PrincessAI Replace (GameObject replaceTarget , bool autoDesrotyTarget = true)
	{
		return Replace<P007PrincessAI>(replaceTarget, autoDesrotyTarget);
	}
	#endregion

	public P007Scene P007Scene_
	{
		get;set;
	}

	private void Awake()
    {
        Initilize();
    }

	protected void Initilize ()
	{
        PlayAnimation("Idle_01", WrapMode.Loop, 0.3f, 0.9f);
		Invoke("WaitForInit", 0.5f);
	}

	protected void WaitForInit ()
	{
		P007Scene_.OnEventPrepared += OnEventPrepared;
		P007Scene_.OnEventEmitFrisbee += OnEventEmitFrisbee;
	}

	protected override void OnTick ()
	{
		base.OnTick();
		
		
	}
	
	#region Play
	
	protected void OnEventPrepared ()
	{
		try
		{
            OnAnimationCompleted += OnAniThrowFrisbeeCompleted;
		}
		catch 
		{
			Debug.LogError("动画不存在");
		}
	}
	
	protected void OnAniThrowFrisbeeCompleted ()
	{
		// Each completion handler unsubscribes itself first, so it reacts to one completion only.
		OnAnimationCompleted -= OnAniThrowFrisbeeCompleted;
        PlayAnimation("Frisbee_01", WrapMode.Loop, 0.3f, 0.9f);
	}
	
	protected void OnEventEmitFrisbee ()
	{
		try
		{
            PlayAnimation("Throw_03", WrapMode.Once, 0.3f, 0.9f);
			OnAnimationCompleted += OnAniThrowCompleted;
		}
		catch 
		{
			Debug.LogError("动画不存在");
		}
	}
	
	protected void OnAniThrowCompleted ()
	{
		OnAnimationCompleted -= OnAniThrowCompleted;
        PlayAnimation("Idle_01", WrapMode.Loop, 0.3f, 0.9f);
	}
	#endregion
}
