/*
 * Turns touch input into camera motion: one finger pans the camera in x and y, and two fingers
 * pinch to move it along z. Each step is eased with a 0.75-second HOTween position tween. Update
 * does nothing until EnableCameraControl(true). It then takes control when the first touch is
 * active and no touch ray hits a collider named in the scene or UI exclude lists, raises
 * OnCameraGetControl, and later raises OnCameraLoseControl once when no touch qualifies. While in
 * control, ProcessInput dispatches on the touch count, and pan targets are clamped to a box
 * interpolated between the far and near limits by the camera's depth.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P009CameraControl : MonoBehaviour {
	
	protected bool mIsControllingCamera;
	protected float mPinchDistance = 150;
	
	protected bool mIsCameraPinching;
	protected bool mIsCameraMoving;
	
	public Vector3 mCameraFarMin = Vector3.zero;
	public Vector3 mCameraFarMax = Vector3.zero;
	
	public Vector3 mCameraNearMin = Vector3.zero;
	public Vector3 mCameraNearMax = Vector3.zero;
	
	protected Vector3 mCurrentMin = Vector3.zero;
	protected Vector3 mCurrentMax = Vector3.zero;
	
	protected float mPichResetTime;
	
	protected int mFingerCount;
	protected Vector2 mLastPos = Vector2.zero;

	public List<string> mSceneExcludeList = new List<string>();
	public List<string> mUIExcludeList = new List<string>();
	
	protected bool mLoseEventCalled = true;
	protected bool mIsEnable;

	protected float mPinchScale = 0.12f;
	protected float mMoveScale = 0.5f;
		
	//镜头操作回调
	public delegate void CameraControlEvent();

	public event CameraControlEvent OnCameraGetControl;
	public event CameraControlEvent OnCameraLoseControl;
	
	protected Vector3 mCameraOriginPos = Vector3.zero;

	
	protected void Awake()
	{
		// Awake throws if the scene has no object named "OriginPos", because GameObject.Find then
		// returns null.
		mCameraOriginPos = GameObject.Find("OriginPos").transform.position;
	}
	
	/// <summary>
	/// Each touch is tested twice: through this object's camera against mSceneExcludeList, then
	/// through UICamera.mainCamera against mUIExcludeList. RaycastAll is used, so an excluded
	/// collider behind another still counts. Any name match on any touch returns true and keeps the
	/// camera from taking control.
	/// </summary>
	protected bool IsHitExcludedObjects()
	{
		for (int i = 0; i < Input.touchCount; ++i){
			Vector2 pos = Input.touches[i].position;
			Ray ray = camera.ScreenPointToRay(pos);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			for (int c = 0, t = mSceneExcludeList.Count; c < t; ++c){
				for (int j = 0; j < hits.Length; ++j){
					if (hits[j].collider.name == mSceneExcludeList[c]){
						return true;
					}
				}
			}
			
			ray = UICamera.mainCamera.ScreenPointToRay(pos);
			hits = Physics.RaycastAll(ray);
			for (int c = 0, t = mUIExcludeList.Count; c < t; ++c){
				for (int j = 0; j < hits.Length; ++j){
					if (hits[j].collider.name == mUIExcludeList[c]){
						return true;
					}
				}
			}
			
		}
		return false;
	}
	
	protected void Update () {
		if (!mIsEnable){
			return;
		}
		
		// Once in control, exclusions are not checked again; control ends only when ProcessInput
		// sees a touch count other than 1 or 2.
		if (mIsControllingCamera){
			ProcessInput();
		}else{
			//检测是否有手指/鼠标
			if (TryToGetControl()){
				mIsControllingCamera = true;
				// mLoseEventCalled starts true, so no lose event fires before control was ever
				// gained; clearing it here allows exactly one OnCameraLoseControl after the next
				// release.
				mLoseEventCalled = false;
				ProcessInput();
				if (OnCameraGetControl != null){
					OnCameraGetControl();
				}
			}else{
				mIsControllingCamera = false;
				HOTween.Kill(transform);
				if (OnCameraLoseControl != null && !mLoseEventCalled){
					mLoseEventCalled = true;
					OnCameraLoseControl();
				}
			}
		}
	}
	
	//尝试进行控制操作，检查操作位置时候在有效区域
	protected bool TryToGetControl()
	{
		// Only the first touch's phase is checked; if it has ended or been cancelled, no control
		// is taken this frame.
		if (Input.touchCount > 0
		    && Input.touches[0].phase != TouchPhase.Ended
		    && Input.touches[0].phase != TouchPhase.Canceled){			
			return !IsHitExcludedObjects();
		}
		return false;
	}
	
	//对镜头进行控制
	protected void ProcessInput()
	{
		mFingerCount = Input.touchCount;
		switch( mFingerCount ){
		case 1:
			CameraMoving();
			break;
		case 2:
			CameraPinching();
			break;
		default:
			// Clearing both mode flags makes the next 1- or 2-finger frame run its setup branch
			// and re-read the reference position, so the camera does not jump.
			mIsControllingCamera = false;
			mIsCameraPinching = false;
			mIsCameraMoving = false;
			break;
		}
	}
	
	//镜头前进或后退
	protected void CameraPinching()
	{
		// The first pinch frame, or a frame where a finger lifts, only records the finger
		// distance. Later frames move z by the change times mPinchScale: from 150 to 200 pixels, z
		// grows by 50 * 0.12 = 6.
		if (mIsCameraPinching && !QueryfUnpress(2)){
			float newDist = (Input.touches[0].position - Input.touches[1].position).magnitude;
			float distDelta = (newDist - mPinchDistance) * mPinchScale;
			mPinchDistance = newDist;

			//限制镜头前进后退
			Vector3 pos = transform.position;
			pos.z += distDelta;
			// A rejected step is dropped, but mPinchDistance is already updated, so that part of
			// the gesture is lost.
			if (CanPinch(pos)){
				HOTween.Kill(transform);
				HOTween.To(transform, 0.75f, "position", pos);
			}
		}else{
			HOTween.Kill(transform);
			mIsCameraPinching = true;
			mIsCameraMoving = false;
			mPinchDistance = (Input.touches[0].position - Input.touches[1].position).magnitude;
		}
	}
	
	//移动镜头
	protected void CameraMoving()
	{
		if (mIsCameraMoving && !QueryfUnpress(1)){
			Vector2 newPos = Input.touches[0].position;
			// The x delta is negated so the scene follows the finger: a drag of (20, 10) pixels
			// moves the camera by (-10, 5).
			Vector2 moveVector = (newPos - mLastPos) * mMoveScale;
			moveVector.x *= -1;
			mLastPos = newPos;
			
			Vector3 pos = transform.position;
			pos.x += moveVector.x;
			pos.y += moveVector.y; 
			
			//限制镜头移动
			HOTween.Kill(transform);
			HOTween.To(transform, 0.75f, "position", GetRestrictedPos(pos));
			
		}else{
			HOTween.Kill(transform);
			mIsCameraMoving = true;
			mIsCameraPinching = false;
			mLastPos = Input.touches[0].position;
		}
	}
	
	//检查是否有手指松开
	protected bool QueryfUnpress(int touchCount)
	{
		// Returns true only when exactly touchCount fingers are down and at least one has ended or
		// been cancelled.
		if (Input.touchCount == touchCount){
			for (int i = 0; i < Input.touchCount; ++i){
				TouchPhase phase = Input.touches[i].phase;
				if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled){
					return true;
				}
			}
		}
		return false;
	}
	
	//检查下一个位置是否可以推拉镜头
	protected bool CanPinch(Vector3 pos)
	{
		// The lower z limit moves from mCameraFarMin.z toward mCameraNearMax.z as |x| grows
		// relative to the near width. Lerp clamps its factor, so at |x| equal to or beyond that
		// width the limit reaches near max z, and no pinch passes, because the upper limit is
		// exclusive.
		float z = Mathf.Lerp(mCameraFarMin.z, mCameraNearMax.z
		                     , Mathf.Abs(transform.position.x) / Mathf.Abs(mCameraNearMax.x - mCameraNearMin.x) );
		if (pos.z > z 
		    && pos.z < mCameraNearMax.z){
			return true;
		}
		return false;
	}
	
	//获得限制后的下一个位置
	protected Vector3 GetRestrictedPos(Vector3 pos)
	{
		//move
		float z = (transform.position.z - mCameraFarMin.z) / (mCameraNearMax.z - mCameraFarMin.z);
		// z is the camera's fraction of the way from far-min depth to near-max depth; halfway
		// gives x/y limits midway between the far and near corners.
		mCurrentMin = mCameraFarMin + (mCameraNearMin - mCameraFarMin) * z;
		mCurrentMax = mCameraFarMax + (mCameraNearMax - mCameraFarMax) * z;
		
		// The z limits are reset to the full far-min to near-max span, whatever the depth fraction
		// was.
		mCurrentMin.z = mCameraFarMin.z;
		mCurrentMax.z = mCameraNearMax.z;
		
		float temp = 0f;
		// The swaps keep each minimum at or below its maximum, so Clamp gets a valid range even
		// when the corners are configured in reverse.
		if (mCurrentMin.x > mCurrentMax.x){
			temp = mCurrentMin.x;
			mCurrentMin.x = mCurrentMax.x;
			mCurrentMax.x = temp;
		}	
		
		if (mCurrentMin.y > mCurrentMax.y){
			temp = mCurrentMin.y;
			mCurrentMin.y = mCurrentMax.y;
			mCurrentMax.y = temp;
		}
		
		if (mCurrentMin.z > mCurrentMax.z){
			temp = mCurrentMin.z;
			mCurrentMin.z = mCurrentMax.z;
			mCurrentMax.z = temp;
		}
		
		pos.x = Mathf.Clamp(pos.x, mCurrentMin.x, mCurrentMax.x);
		pos.y = Mathf.Clamp(pos.y, mCurrentMin.y, mCurrentMax.y);
		pos.z = Mathf.Clamp(pos.z, mCurrentMin.z, mCurrentMax.z);
		
		return pos;
	}
	
	
	protected void UpdatePinchEmulation()
	{
		float newDist = 50 * Input.GetAxis("Mouse ScrollWheel");
		if (Mathf.Abs(newDist) > 0.0001f)
		{
			if (!mIsCameraPinching)
			{
				mIsCameraPinching = true;
				mPinchDistance = 150;
			}
			
			mPichResetTime = Time.time + 0.15f;
			mPinchDistance = newDist;
		}
		else if (mPichResetTime <= Time.time)
		{
			mIsCameraPinching = false;
			mPinchDistance = 150;
		}
	}
	
	/// <summary>
	/// When disabled, Update returns at once, so the control flags and any running tween are left
	/// as they are.
	/// </summary>
	public void EnableCameraControl( bool isEnabled )
	{
		mIsEnable = isEnabled;
	}
	
	public bool QueryCameraOccupying()
	{
		return mIsControllingCamera;
	}

}
