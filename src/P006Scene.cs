/*
 * Runs a catch game in which the player picks one of four balls and throws it toward the dog, and
 * each dog hit advances a progress bar. SuperStart builds the balls, the dog, the bar and the
 * centre marker. Ball events go to OnSelectBall and OnThrowBall, and the dog's hit event goes to
 * OnDogHitBall. When the count reaches MaxHitBallTimes, the bar hides, the dog runs to the centre
 * and CompleteGame is invoked one second after it arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class P006Scene : PMiniGame {
	
	protected List<P006Ball> 	mBalls;
	protected P006Dog			mDog;
	protected P006ProgressBar	mProgressBar;
	protected GameObject		mDogCenterPos;
	
	public int MaxHitBallTimes = 8;
	
	public float PlayerHitBallVerticalVelocity 	= 5f;
	public float PlayerHitBallGravity 			= 6f;
	public float DogHitBallVerticalVelocity 	= 3f;
	public float DogHitBallGravity				= 4f;
	public float BallRotateSpeed				= 10;
	
	protected override void SuperAwake()
	{
		CloseTheMultiTouch();
		AutoInitLeftTopButton();
		AutoInitEventMask();
		AutoInitTopAnchor();

        WJUtils.OnGetFreeRewardVideoClose += OnNotityGetFree;
        Store.OnStorePurchasedCallback += OnNotityPurchased;

        ShowAds();
	}
	
	protected override void SuperStart()
	{
		base.SuperStart();
		InitBalls();
		InitDog();
		InitProgressBar();
		InitDogCenterPos();
	}

    protected override void InitGame()
    {
        base.InitGame();
    }

	protected void InitDogCenterPos ()
	{
		mDogCenterPos = GameObject.Find("DogCenterPos");
	}
	
	protected void InitBalls ()
	{
		mBalls = new List<P006Ball>();
		for (int i = 1; i <= 4; i ++) {
			mBalls.Add(GameObject.Find("Ball_0" + i).AddComponent<P006Ball>());
		}
		for (int i = 0; i < mBalls.Count; i ++) {
			// Balls appear one after another with delays of 0.3, 0.6, 0.9 and 1.2 seconds, and
			// each takes the scene's tuning values so they are set in one place.
			mBalls[i].Show(i * 0.3f + 0.3f);
			mBalls[i].OnSelected 						+= OnSelectBall;
			mBalls[i].OnThrowed 						+= OnThrowBall;
			mBalls[i].Index								 = i + 1;
			mBalls[i].PlayerHitBallVerticalVelocity 	 = PlayerHitBallVerticalVelocity;
			mBalls[i].PlayerHitBallGravity 				 = PlayerHitBallGravity;
			mBalls[i].DogHitBallVerticalVelocity		 = DogHitBallVerticalVelocity;
			mBalls[i].DogHitBallGravity					 = DogHitBallGravity;
			mBalls[i].BallRotateSpeed					 = BallRotateSpeed;
		}
	}
	
	protected void InitProgressBar ()
	{
		mProgressBar = P006ProgressBar.Generate(MaxHitBallTimes);
	}
	
	protected void InitDog ()
	{
		mDog = P006Dog.Replace(GameManager.Instance.SelectedDogKey, GameObject.Find("DogPos"));
		mDog.Init();
		mDog.OnHitBall += OnDogHitBall;
		ObjectShadow.Generate(mDog.gameObject, 0);
	}
	
	#region 

	
	protected void OnSelectBall (P006Ball ball)
	{
		Common.PlaySoundEffect("Common:021");

		for (int i = 0; i < mBalls.Count; i ++) {
			mBalls[i].IsSelected = false;
		}
		ball.IsSelected = true;
	}
	
	protected void OnThrowBall (P006Ball ball, float offsetX)
	{
		for (int i = 0; i < mBalls.Count; i ++) {
			if (mBalls[i] != ball) {
				mBalls[i].Hide();
			}
		}
		// Clearing the list after hiding the others leaves later selection loops with nothing to
		// iterate.
		mBalls.Clear();
		
		float 	y;
		
		// The target is one unit above the dog and 0.2 nearer on z, shifted sideways by the swipe
		// offset, and the height returned by PlayerHitBall is handed to the dog's HitBall.
		Vector3 To = new Vector3(ball.transform.position.x + CalcBallOffsetX(offsetX), mDog.transform.position.y + 1, mDog.transform.position.z - 0.2f);
		y = ball.PlayerHitBall(null, To);
		
		mDog.HitBall(y, ball);
	}
	
	protected float CalcBallOffsetX (float screenOffsetX)
	{
		float Max = 200;
		
		// Offsets are clamped to ±200 and scaled to ±2 world units, so 100 gives 1, -50 gives -0.5
		// and 500 gives 2.
		screenOffsetX = Mathf.Clamp(screenOffsetX, -Max, Max);
		
		float m = (float)screenOffsetX / (float)Max * 2;
		
		return m;
	}
	
	protected bool OnDogHitBall (int times)
	{
		bool r = false;
		
		// Setting Value clamps the count and animates the bar, and the method returns true once
		// the count has reached MaxHitBallTimes.
		mProgressBar.Value = times;
		
		#region Completed
		// Completed
		if (mProgressBar.IsCompleted()) {
			r = true;
			
			mProgressBar.Hide(2f);
			
			mDog.RunToDestion(0.5f, mDogCenterPos.transform.position, delegate { Invoke("CompleteGame", 1f); });
			
		}
		#endregion
		
		return r;
	}

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P006;
    }

	#endregion
	
}
