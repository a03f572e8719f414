/*
 * Builds a princess character from a prefab, adding a box collider, a shadow child and a component
 * of the requested subtype, and can put it in place of a placeholder object by copying that
 * object's local transform. Adding the component runs Awake, which attaches a NavMeshAgent that
 * stays stopped at zero speed and then starts the looping idle animation. The public factories
 * forward to the generic ones, so a subclass can reuse the same construction with its own
 * component type.
 */
using UnityEngine;
using Holoville.HOTween;

public class P005PrincessAI : Entity
{
	public delegate void PrincessEvent();

	protected NavMeshAgent mAgent;

	protected static T Generate<T>(GameObject parent) where T:P005PrincessAI
	{
		return Generate<T>(parent,Vector3.zero);
	}

	/// <summary>
	/// The collider's centre of 0.25 with size 0.5 puts its bottom face at the pivot (0.25 - 0.25 =
	/// 0). The offset is a local position under the parent.
	/// </summary>
	protected static T Generate<T>(GameObject parent,Vector3 offset) where T:P005PrincessAI
	{
		var princessGObj = WJUtils.InstantiatePrefab("Entities/Characters/Prefab/CH_Princess",parent);
		var col = princessGObj.AddComponent<BoxCollider>();
		col.center = new Vector3(0,0.25f,0);
		col.size = new Vector3(0.5f,0.5f,0.5f);

		var shadow = WJUtils.InstantiatePrefab("Entities/Items/Prefab/Shadow_Dog",princessGObj);
		shadow.transform.localPosition = new Vector3(0,-0.072f,0);
		shadow.transform.localScale = Vector3.one * 2.6f;

		princessGObj.transform.localPosition = offset;
		princessGObj.name = "Princess";
		T p005PrincessAI = null;
		// On an active object Unity runs Awake inside AddComponent, so the nav agent and idle
		// animation are already set up when this returns.
		p005PrincessAI = princessGObj.AddComponent<T>();

		return p005PrincessAI;
	}

	/// <summary>
	/// The new princess is created under the target's parent, so the target must have a parent.
	/// Because both share that parent, copying the local transform reproduces the target's world
	/// placement.
	/// </summary>
	protected static T Replace<T>(GameObject replaceTarget,bool autoDesrotyTarget = true) where T:P005PrincessAI
	{
		T p005PrincessAi = Generate<T>(replaceTarget.transform.parent.gameObject);
		p005PrincessAi.transform.localPosition = replaceTarget.transform.localPosition;
		p005PrincessAi.transform.localRotation = replaceTarget.transform.localRotation;
		p005PrincessAi.transform.localScale = replaceTarget.transform.localScale;

		if(autoDesrotyTarget)
			Destroy(replaceTarget);

		return p005PrincessAi;
	}

	public static P005PrincessAI Generate(GameObject parent)
	{
		return Generate(parent,Vector3.zero);
	}

	public static P005PrincessAI Generate(GameObject parent,Vector3 offset)
	{
		return Generate <P005PrincessAI>(parent,offset);
	}

	public static P005PrincessAI Replace(GameObject replaceTarget,bool autoDesrotyTarget = true)
	{
		return Replace <P005PrincessAI>(replaceTarget,autoDesrotyTarget);
	}


	public P005Scene P005Scene_ {
		get;
		set;
	}

	private void Awake()
	{
		Initilize();
		GameStart();
	}

	protected void Initilize()
	{
		InitNavAgent();
	}

	/// <summary>
	/// The agent ends up stopped with speed 0, so it does not move until other code gives it a
	/// speed and a destination.
	/// </summary>
	protected void InitNavAgent()
	{
		mAgent = this.gameObject.AddComponent<NavMeshAgent>();
		mAgent.radius = 0.25f;
		mAgent.speed = 1f;
		mAgent.angularSpeed = 360;
		mAgent.acceleration = 100;
		mAgent.stoppingDistance = 0;
		mAgent.Stop();
		mAgent.speed = 0;
	}

	protected override void OnTick ()
	{
		base.OnTick ();
	}

	protected void GameStart()
	{
		this.PlayAnimation("Idle_01",WrapMode.Loop,0.3f,0.6f);
	}
}
