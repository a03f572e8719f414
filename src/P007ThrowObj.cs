using UnityEngine;
using System.Collections.Generic;

using ED = EventDelegate;

/// <summary>
/// Flies the object on a ballistic arc from its launch position to TargetPos and draws an aiming
/// line of MaxNum points along the predicted path.
/// </summary>
public class P007ThrowObj : MonoBehaviour
{
	protected bool mIsLaunching;
	protected ED_Void_Go mOnArrived;
	
	protected float mElapseTime;
	protected float mLaunchTime;
	
	[Range(0.01f,10f)]
	public float Gravity = 5;					//重力加速度
	public float VerticalVelocity = 10;			//竖直方向初速度
	[Range(3f,10f)]
	public float HVelocity = 5;					//水平方向速度
	[Range(20f,50f)]
	public int MaxNum = 30;
	
	public Vector3 TargetPos = Vector3.zero;		//目标位置
	public Vector3 mLaunchPosition = Vector3.zero;			//发射位置
	
	//线
	protected string LineName = "TargetLine";
	protected List<Vector3> LinePos = new List<Vector3>();
	
	protected virtual void SuperAwake(){}
	protected virtual void SuperStart(){}
	protected virtual void OnUpdate(){}
	
	//
	//	===========Unity命令===========
	//
	void Awake()
	{
		SuperAwake();
	}
	
	void Start()
	{
		mLaunchPosition = transform.position;
		mIsLaunching = false;
		SuperStart();
	}
	
	void Update()
	{
		if (mIsLaunching){
			mElapseTime += Time.deltaTime;
			
			// Clamping t keeps the final frame exactly at the arc end even when deltaTime
			// overshoots mLaunchTime.
			float t = Mathf.Clamp(mElapseTime, 0, mLaunchTime);
			// Horizontal speed is derived per axis so x and z reach TargetPos together at
			// mLaunchTime; mLaunchTime must not be zero.
			float vx = (TargetPos.x - mLaunchPosition.x) / mLaunchTime;
			float vz = (TargetPos.z - mLaunchPosition.z) / mLaunchTime;
			transform.position = mLaunchPosition + new Vector3(vx * t
			                                                   , VerticalVelocity * t - 0.5f * t * t * Gravity
			                                                   , vz * t);
			
			// Arrival fires once: mIsLaunching is cleared before the callback, so a callback that
			// calls Launch again starts a fresh flight.
			if (mElapseTime >= mLaunchTime){
				mIsLaunching = false;
				if (mOnArrived != null){
					mOnArrived(gameObject);
				}
			}
		}
		OnUpdate();
	}
	
	
	
	//初始化
	public void InitTarget()
	{
		SimpleDrawLine.Create(LineName);
		// LinePos must hold at least as many points as the num later passed to
		// OnShowTargetSelected, or indexing LinePos[i] throws.
		for (int i = 1; i <= MaxNum; ++i){
			LinePos.Add( Vector3.zero );
		}		
		SimpleDrawLine.Draw(LineName, LinePos);
		SimpleDrawLine.PlayTexFlow(LineName, -3f);
	}
	
	public void RemoveTarget()
	{
		SimpleDrawLine.Clear();
	}
	
	public void ShowTarget()
	{
		SimpleDrawLine.Show(LineName, 0.3f);
	}
	
	public void HideTarget()
	{
		SimpleDrawLine.Hide(LineName, 0.3f);
	}
	
	//设置目标（手指触摸屏幕触发）
	public void OnShowTargetSelected(Vector3 pos, int num)
	{
		// While a throw is in flight the launch position stays frozen, so the aiming line keeps
		// starting from where the throw began.
		if (!mIsLaunching){
			mLaunchPosition = transform.position;
		}
		
		float time = CalcTouchVerticalVelocityAndTime(pos);
		float hv = (TargetPos.x - mLaunchPosition.x) / time;
		float hd = (TargetPos.z - mLaunchPosition.z) / time;

		// Samples start at t rather than zero, so point num-1 lands on the target time; e.g. time
		// 2 and num 4 samples at 0.5, 1, 1.5, 2.
		var t = time / num;
		for (int i = 0; i < num; ++i){
			time = t * i;
			time = t * (i + 1);
			Vector3 p = mLaunchPosition + new Vector3(hv * time
		                                              , VerticalVelocity * time - 0.5f * time * time * Gravity
		                                              , hd * time);
			LinePos[i] = p;
			SimpleDrawLine.Draw(LineName, LinePos);
		}
	}
	
	
	//计算垂直方向初速度和射行时间
	private float CalcVerticalVelocityAndTime(Vector3 pos)
	{
		float time1 = 0;	//落点时间
		float time2 = 0;	//上升时间
		float time3 = 0;	//下降时间
		float time4 = 0;	//总时间
		float maxDistance = 0;//最远距离
		
		time1 = (pos.x - mLaunchPosition.x) / HVelocity;
		// Solves y = v*t - g*t*t/2 for v so the arc passes through pos at time1; e.g. dy 0, g 5,
		// time1 2 gives v 5.
		VerticalVelocity = (pos.y - mLaunchPosition.y) / time1 + 0.5f * Gravity * time1;
		
		// Vertical speed is kept within 2.6 to 4.5 whatever the touch position, so the flight time
		// below is bounded.
		if (VerticalVelocity < 2.6f){
			VerticalVelocity = 2.6f;
		}
		
		if (VerticalVelocity > 4.5f){
			VerticalVelocity = 4.5f;
		}
		
		// time2 is the time to the apex, maxDistance its height and time3 the fall from it back to
		// the launch height, so time4 is the whole flight.
		time2 = VerticalVelocity / Gravity;
		maxDistance = VerticalVelocity * time2 - 0.5f * Gravity * time2 * time2;
		time3 = Mathf.Sqrt(2 * maxDistance / Gravity);
		
		time4 = time2 + time3;
		
		// Only x is recomputed from HVelocity; z keeps the previous TargetPos.z.
		TargetPos = new Vector3(HVelocity * time4 + mLaunchPosition.x, maxDistance - mLaunchPosition.y, TargetPos.z);
		
		return time4;
	}
	
	
	//计算垂直方向初速度和射行时间
	private float CalcTouchVerticalVelocityAndTime(Vector3 pos)
	{
		float time1 = 0;	//落点时间
		
		// time1 depends only on x distance; a pos with the same x as the launch point gives zero
		// and then a division by zero.
		time1 = (pos.x - mLaunchPosition.x) / HVelocity;
		VerticalVelocity = (pos.y - mLaunchPosition.y) / time1 + 0.5f * Gravity * time1;
		
		TargetPos = pos;
		return time1;
	}
	
	
	//	
	//	===========自定义函数===========
	//
	
	//起射
	public float Launch( ED_Void_Go callback, Vector3 targetPos, Vector3 pos, float verticalVelocity = 1f, float gravity = 9.8f )
	{		
		TargetPos = targetPos;
		VerticalVelocity = verticalVelocity;
		Gravity = gravity;
		mLaunchPosition = transform.position;
			
		mOnArrived = callback;
		mIsLaunching = true;
		mElapseTime = 0f;

		// Launch overwrites the passed verticalVelocity and TargetPos here, so the returned time
		// reflects the clamped arc, not the arguments.
		mLaunchTime = CalcVerticalVelocityAndTime(pos);
		
		return mLaunchTime;
	}
	
	/// <summary>
	/// Launches with the given vertical velocity and gravity so the arc lands on targetPos; returns
	/// the real flight time, when the fall reaches targetPos's height.
	/// </summary>
	public float Launch( ED_Void_Go callback, Vector3 targetPos, float verticalVelocity, float gravity )
	{
		// The other Launch sets the flight up and then aims its own arc; the given target and
		// vertical velocity stand instead.
		Launch(callback, targetPos, targetPos, verticalVelocity, gravity);
		TargetPos = targetPos;
		VerticalVelocity = verticalVelocity;
		
		// Solves y0 + v*t - g*t*t/2 = targetY for the later root.
		float drop = mLaunchPosition.y - targetPos.y;
		mLaunchTime = (verticalVelocity + Mathf.Sqrt(verticalVelocity * verticalVelocity + 2f * gravity * drop)) / gravity;
		
		return mLaunchTime;
	}
	
}
