/*
 * Moves this Entity to DestPos with a NavMeshAgent, always playing Walk_01 at one of two speeds.
 * Initialize must run first: it adds a disabled agent and a carving NavMeshObstacle. BeginMove
 * lets FixedUpdate slow the agent near the goal, and StopMove halts it, freezes its updates and
 * raises OnRestore.
 */
using UnityEngine;
using Holoville.HOTween;

using ED = EventDelegate;

public class P009Princess : Entity {
	
	//=====================================
	// 变量YV_XXX
	//=====================================

	public Vector3 DestPos{get;set;}
	
	protected NavMeshAgent mAgent;
	protected bool mIsEnable;
	protected NavMeshObstacle mObstacle;
	
	public event AnimationCompleted OnRestore;	//动作播放结束后回调

	//=====================================
	// 自定义函数XX_XXX
	//=====================================
	//初始化
	public void Initialize()
	{
		InitNavAgent();
		DestPos = Vector3.one * float.MinValue;
		mObstacle = gameObject.AddComponent<NavMeshObstacle>();
		mObstacle.radius = 0.1f;
		mObstacle.carving = true;
	}
	
	public void MoveToDestination()
	{
		AgentGotoDestion(DestPos);
	}
	
	//停止运动
	public void StopMove()
	{
		// Nothing happens while the agent is disabled, including the OnRestore callback.
		if (!mAgent.enabled){
			return;
		}
		
		mIsEnable = false;
		mAgent.speed = 0;
		
		//换方向即将移动必须关闭更新位置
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
		mAgent.radius = 0.25f;									//外部用于防止碰撞的半径
		mAgent.speed = 1f;
		mAgent.baseOffset = -0.33f;									//高度
		mAgent.angularSpeed = 360f;								//角加速度
		mAgent.acceleration = 100f;								//加速度
		mAgent.stoppingDistance = 0;							//停止距离
		mAgent.avoidancePriority = 52;
		mAgent.enabled = false;
	}
	
	protected void AgentGotoDestion(Vector3 pos)
	{
		//默认及其快是不排队的
		pos.y = transform.position.y;
		float f = (transform.position - pos).magnitude;
		
		//公主的行走速度，比正常的站走慢一半
		if (f < 1){
			mAgent.speed = 0.45f;
			PlayAnimation("Walk_01", WrapMode.Loop, 0.1f, 0.9f);
		}else{
			mAgent.speed = 1f;
			PlayAnimation("Walk_01", WrapMode.Loop, 0.1f, 0.9f);
		}
		mAgent.SetDestination(pos);
	}
	
	
	//每次帧数改变调用
	protected void FixedUpdate()
	{	
		if (!mIsEnable){
			return;
		}
		
		// With no path the agent is only stopped; no idle animation is started here.
		if (!mAgent.hasPath ){
			mAgent.Stop();
			mAgent.speed = 0;			
		}else{			
			Vector3 pos = DestPos;
			pos.y = transform.position.y;
			
			//默认及其快是不排队的
			float f = (transform.position - pos).magnitude;
			// Within 0.5 units the speed drops to 0.3 and is not raised again here while the path
			// remains.
			if (f < 0.5f){
				mAgent.speed = 0.3f;
			}
			
			// Walk_01 is restarted only when it is not playing, so it is not restarted on every
			// physics step.
			if (!IsPlaying("Walk_01")){
				PlayAnimation("Walk_01", WrapMode.Loop, 0.1f, 0.9f);
			}
		}
	}	

}
