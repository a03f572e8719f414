/*
 * Steers a Dog to DestPos with a NavMeshAgent, choosing walk, run or rush speed and animation by
 * horizontal distance. Initialize must run first: it adds a disabled agent and a carving
 * NavMeshObstacle. The caller then enables the agent with MakeAgentEnable, calls MoveToDestination
 * to set the path, and calls BeginMove so that FixedUpdate adjusts speed and animation. StopMove
 * halts the agent, freezes its position and rotation updates, and raises OnRestore.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

using ED = EventDelegate;

public class P009Dog : Dog {
	
	//=====================================
	// 变量YV_XXX
	//=====================================

	public Vector3 DestPos{get;set;}
	
	protected NavMeshAgent mAgent;
	protected bool mIsEnable;
	protected NavMeshObstacle mObstacle;

	public event AnimationCompleted OnRestore;	//动作播放结束后回调
	
	//=====================================
	// 变量XX_XXX
	//=====================================

	//生成类的静态函数
	public static P009Dog Generate(int key, GameObject parent){ return Generate(key, parent, Vector3.zero); }
	public static P009Dog Generate(int key, GameObject parent, Vector3 offset){ return Dog.Generate<P009Dog>(key, parent, offset); }
	
	//替换模型
	public static P009Dog Replace(int key, GameObject replaceTarget, bool autoDesrotyTarget = true){ return Dog.Replace<P009Dog>(key, replaceTarget, autoDesrotyTarget); }

	//=====================================
	// 继承函数XX_XXX
	//=====================================
	protected override void SuperAwake()
	{
		base.SuperAwake();
	}
	
	protected override void SuperStart()
	{
		CurShadowType = ShadowType.Plane;
		base.SuperStart();
		
		//自定义碰撞体大小
		BoxCollider boxCol = gameObject.GetComponent<BoxCollider>();
		// Needs a BoxCollider already on the object; GetComponent returns null otherwise and this
		// line throws.
		boxCol.size = new Vector3(1.25f, 0.75f, 1.25f);
		boxCol.center = Vector3.up * 0.3f;
	}
	
	//=====================================
	// 自定义函数XX_XXX
	//=====================================
	//初始化
	public void Initialize()
	{
		InitNavAgent();
		// DestPos holds float.MinValue in every component until the caller assigns a destination.
		DestPos = Vector3.one * float.MinValue;
		mObstacle = gameObject.AddComponent<NavMeshObstacle>();
		mObstacle.radius = 0.1f;
		mObstacle.height = 1;
		// Carving cuts the obstacle's footprint out of the navmesh; MakeSelfObstacle toggles this.
		mObstacle.carving = true;
	}
	
	public void MoveToDestination()
	{
		AgentGotoDestion(DestPos);
	}
	
	//停止运动
	public void StopMove()
	{
		// With the agent disabled this returns early, so OnRestore is not raised either.
		if (!mAgent.enabled){
			return;
		}
		
		mIsEnable = false;
		mAgent.speed = 0;
		
		//换变方向必须关闭更新位置
		mAgent.updatePosition = false;
		mAgent.updateRotation = false;
		
		mAgent.Stop();
		
		//播放动作回调
		if (OnRestore != null){
			OnRestore();
		}
	}
	
	//开始运动
	public void BeginMove()
	{
		mIsEnable = true;
		mAgent.updatePosition = true;
		mAgent.updateRotation = true;
	}
	
	//是否是自堵
	public void MakeSelfObstacle(bool isTrue)
	{
		mObstacle.enabled = isTrue;
	}

	public void MakeAgentEnable( bool isTrue )
	{
		mAgent.enabled = isTrue;
	}

	//寻路组件
	protected void InitNavAgent()
	{
		mAgent = gameObject.AddComponent<NavMeshAgent>();
		mAgent.radius = 0.25f;
		mAgent.speed = 1f;
		mAgent.baseOffset = -0.25f;
		mAgent.angularSpeed = 360f;
		mAgent.acceleration = 100f;
		mAgent.stoppingDistance = 0;
		mAgent.avoidancePriority = Template.AvoidancePriority;
		// The agent starts disabled; MakeAgentEnable turns it on before it can path.
		mAgent.enabled = false;
	}
	
	protected void AgentGotoDestion(Vector3 pos)
	{
		// The target is flattened to the dog's height, so only horizontal distance matters. Under
		// 0.3 it walks at 0.4, under 7 it runs at 0.75, and otherwise it rushes at 1; a target 5
		// units away gives a run.
		pos.y = transform.position.y;
		
		//默认及其快是不排队的
		float f = (transform.position - pos).magnitude;

		if (f < 0.3f){
			mAgent.speed = 0.4f;
			PlayAnimation("Walk", WrapMode.Loop, 0.3f, 0.9f);
		}else if (f < 7){
			mAgent.speed = 0.75f;
			PlayAnimation("Run", WrapMode.Loop, 0.3f, 0.9f);
		}else{
			mAgent.speed = 1f;
			PlayAnimation("Rush", WrapMode.Loop, 0.3f, 0.9f);
		}			
		mAgent.SetDestination(pos);
	}
	
	
	//每次帧数改变调用
	protected void FixedUpdate()
	{	
		if (!mIsEnable){
			return;
		}
		
		// With no path, the agent is stopped and Idle_01 is played on every physics step while
		// mIsEnable stays true.
		if (!mAgent.hasPath ){
			mAgent.Stop();
			mAgent.speed = 0;			
			
			//换状态会出现重叠卡主、拉长等bug
			//不换状态又会出现播动作闪烁问题，纠结~~
			//有的动作多播放一帧就好，闪烁问题就行了
			PlayAnimation("Idle_01", WrapMode.Loop, 0.1f, 0.9f);
		}else{			
			
			// Distance is measured to DestPos, not to the agent's own destination, so DestPos
			// should match what MoveToDestination was given.
			Vector3 pos = DestPos;
			pos.y = transform.position.y;
			
			//默认及其快是不排队的
			float f = (transform.position - pos).magnitude;
			// Near the goal the dog switches to walk once and keeps walking; from 7 on it keeps the
			// rush it started with.
			if (f < 0.3f && !IsPlaying("Walk")){
				mAgent.speed = 0.4f;
				PlayAnimation("Walk", WrapMode.Loop, 0.1f, 0.9f);
			}else if (f >= 0.3f && f < 7){
				mAgent.speed = 0.75f;
				PlayAnimation("Run", WrapMode.Loop, 0.3f, 0.9f);
			}
		}
	}	

}
