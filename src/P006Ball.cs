/*
 * Drives one ball through touch gestures, tween motion and effects, tracking its phase in
 * mCurState. While the state is Start, a press-and-release is read as a swipe (raises OnThrowed)
 * or a tap (raises OnSelected). Selecting the ball, or calling Restart, puts it in WaitHitBall. In
 * that state a press starts a short window in which drags steer the hit before OnThrowed fires.
 * PlayerHitBall and DogHitBall launch the ball through the base class's Launch. Each frame,
 * CheckOpenHitBall moves a ball that is in DogThrowing into WaitHitBall once it comes near, and
 * opens a brief perfect-hit window.
 */
using UnityEngine;
using Holoville.HOTween;

public class P006Ball : P007ThrowObj
{
    /// <summary>
    /// Start accepts swipe and tap; WaitHitBall and HittingBall accept the hit gesture; OnPress
    /// ignores presses in PlayerThrowing, DogThrowing and Idle.
    /// </summary>
    public enum State
    {
        Start,
        PlayerThrowing,
        DogThrowing,
        WaitHitBall,
        HittingBall,
        Idle
    }

    public delegate void EventBall(P006Ball ball);

    /// <summary>
    /// offsetX is the horizontal touch offset measured after Pixel2Ngui, taken from the release in
    /// Start or from the last drag in HittingBall.
    /// </summary>
    public delegate void EventThrowBall(P006Ball ball, float offsetX);

    /// <summary>
    /// NGUI calls this on touch down (isPressed true) and again on release (false), so each case
    /// must handle both calls of one gesture.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        switch (mCurState)
        {
            case State.Start:
                {
                    if (isPressed)
                    {
                        mTouchPos = UICamera.currentTouch.pos;
                        ZoomInBall();
                    }
                    else
                    {
                        // Both thresholds below apply to the offset after Pixel2Ngui, not to raw
                        // pixels.
                        mTouchOffset = UICamera.currentTouch.pos - mTouchPos;
                        mTouchOffset = WJUtils.Pixel2Ngui(mTouchOffset);

                        // Example: a release 150 units above the press raises OnThrowed with its x
                        // offset; an offset of (3,4) has magnitude 5 and raises OnSelected; an
                        // offset of (0,50) raises neither.
                        if (mTouchOffset.y > 100)
                        {
                            if (OnThrowed != null)
                                OnThrowed(this, mTouchOffset.x);
                        }
                        else if (mTouchOffset.magnitude < 8)
                        {
                            if (OnSelected != null)
                                OnSelected(this);
                        }
                        // The ball shrinks back on every release in Start, whatever the gesture
                        // turned out to be.
                        ZoomOutBall();
                    }
                    break;
                }
            case State.DogThrowing:
                {
                    break;
                }
            case State.PlayerThrowing:
                {
                    break;
                }
            case State.Idle:
                {
                    break;
                }
            case State.WaitHitBall:
                {
                    if (isPressed)
                    {
                        // The throw is delayed by 0.06 s so that OnDrag can record a swipe
                        // direction in mTouchOffset before OnThrowed reads it.
                        Invoke("OnThrowBall", 0.06f);
                        mTouchPos = UICamera.currentTouch.pos;
                        mTouchOffset = Vector2.zero;

                        // Moving to HittingBall sends the release of this same press to the next
                        // case instead of starting a second hit.
                        mCurState = State.HittingBall;
                    }
                    break;
                }
            case State.HittingBall:
                {
                    // The release ignores isPressed; if it comes before the 0.06 s delay ends, the
                    // pending call is cancelled and the throw fires at once, so OnThrowed is
                    // raised only once per press.
                    if (IsInvoking("OnThrowBall"))
                    {
                        CancelInvoke("OnThrowBall");
                        OnThrowBall();
                    }
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Called by name through Invoke, so the name must stay in step with the "OnThrowBall" strings
    /// in OnPress and Restart.
    /// </summary>
    protected void OnThrowBall()
    {
        if (OnThrowed != null)
            OnThrowed(this, mTouchOffset.x);
    }

    public event EventBall OnSelected;
    public event EventThrowBall OnThrowed;

    private void OnDrag(Vector2 delta)
    {
        // The offset is recomputed from the press point rather than summed from delta, so the last
        // drag before the throw decides offsetX.
        if(mCurState == State.HittingBall)
        {
            mTouchOffset = WJUtils.Pixel2Ngui(UICamera.currentTouch.pos - mTouchPos);
        }
    }

    protected GameObject mShadow;

    protected GameObject mArtRoot;
    protected GameObject mEffectRoot;
    protected GameObject mHintRoot;
    protected GameObject mBackEffectRoot;
    protected GameObject mBall;

    /// <summary>
    /// The default value is Start, the first enum member, until a state change sets it.
    /// </summary>
    protected State mCurState;

    /// <summary>
    /// Set once by Hide so that a second call does not restart the tween or destroy again.
    /// </summary>
    protected bool mIsHide;

    /// <summary>
    /// The three positions are filled by InitPos from the ball's starting local position.
    /// </summary>
    protected Vector3 mHidePos = Vector3.zero;
    protected Vector3 mSelectPos = Vector3.zero;
    protected Vector3 mUnSelectPos = Vector3.zero;

    protected ParticleSystem mTrailFx;
    protected ParticleSystem mHitTipFx;
    protected ParticleSystem mNoteFx;

    protected Vector2 mTouchPos = Vector2.zero;
    protected Vector2 mTouchOffset = Vector2.zero;

    /// <summary>
    /// True only in the 0.2 s window that OnOpenPerfectHit opens; PlayPlayerHitBallEffect reads it
    /// to choose the effect.
    /// </summary>
    protected bool mIsPerfectHit;

    /// <summary>
    /// Index picks the trail prefab (Index 3 gives "Particles/Ball/Ball_03"); Index 1 or 2 selects
    /// the basic hit effects, and higher values the Perfect and Great variants.
    /// </summary>
    public  int Index = 1;

    protected override void SuperAwake()
    {
        base.SuperAwake();

        // BindElement must run before the effects are made, because InitEffect parents two of them
        // under mHintRoot.
        BindElement();
        InitPos();
        InitShadow();
    }

    protected void InitShadow()
    {
        mShadow = ObjectShadow.Generate(gameObject, 0).gameObject;
    }

    protected void BindElement()
    {
        // GameObject.Find searches the whole scene, unlike the lookups below, which search only
        // this ball's children.
        mArtRoot = GameObject.Find("Art");
        mEffectRoot = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "EffectRoot");
        mHintRoot = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "HintRoot");
        mBackEffectRoot = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "BackEffectRoot");
        mBall = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Ball");

        mBall.layer = LayerMask.NameToLayer("CHAR");
    }

    protected void InitEffect()
    {
        // 创建飞球特效
        mTrailFx = WJUtils.InstantiatePrefab("Particles/Ball/Ball_0"+Index, gameObject, true).GetComponent<ParticleSystem>();
        // 创建提示特效
        mNoteFx = WJUtils.InstantiatePrefab("Particles/Note/Note", mHintRoot, true).GetComponent<ParticleSystem>();
        // 创建提示特效
        mHitTipFx = WJUtils.InstantiatePrefab("Particles/HitBall_tip/HitBall_tip", mHintRoot, true).GetComponent<ParticleSystem>(); ;

        // All three systems are stopped at creation, so none shows until a state change plays it.
        mHitTipFx.playOnAwake = false;
        mNoteFx.playOnAwake = false;
        mTrailFx.playOnAwake = false;

        mHitTipFx.Stop(true);
        mNoteFx.Stop(true);
        mTrailFx.Stop(true);
    }

    protected void InitPos()
    {
        // Example: a start position of (0,1,0) gives select (0,1.2,0), unselect (0,1,0) and hide
        // (0,0.4,0); the ball starts hidden, and Show raises it to the unselect position.
        mSelectPos = transform.localPosition + Vector3.up * 0.2f;
        mUnSelectPos = transform.localPosition;
        mHidePos = transform.localPosition - Vector3.up * 0.6f;

        transform.localPosition = mHidePos;
    }

    protected override void SuperStart()
    {
        base.SuperStart();

        InitEffect();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        CheckOpenHitBall();
        RotateBall();
    }

    public float PlayerHitBallVerticalVelocity = 5;
    public float PlayerHitBallGravity = 6;
    public float DogHitBallVerticalVelocity = 3;
    public float DogHitBallGravity = 4;
    public float BallRotateSpeed = 10;

    protected Vector3 mLastPos = Vector3.zero;

    protected void RotateBall()
    {
        if (mIsLaunching)
        {
            // Movement since last frame; the spin axis is perpendicular to both this motion and
            // down, converted into local space because rotation *= applies in local space.
            Vector3 _dir = mBall.transform.position - mLastPos;

            // The spin rate is BallRotateSpeed degrees per second whatever the travel speed.
            mBall.transform.rotation *= Quaternion.AngleAxis(BallRotateSpeed * Time.deltaTime, mBall.transform.worldToLocalMatrix
                .MultiplyVector(Vector3.Cross(_dir, Vector3.down)));
        }

        // Updated even when not launching, so the first launched frame measures a one-frame delta.
        mLastPos = mBall.transform.position;
    }

    protected void PlayDogHitBallEffect(bool isLasthit)
    {
        if (Index <= 2)
        {
            // The effect is spawned at the back root, then reparented under mArtRoot; the
            // Transform.parent setter keeps the world position, so the effect no longer follows
            // the ball.
            WJUtils.InstantiatePrefab(isLasthit ? "Particles/HitBall/HitBallEnd" : "Particles/HitBall/HitBall", mBackEffectRoot, true).transform.parent = mArtRoot.transform;
        }
        else
        {
            WJUtils.InstantiatePrefab(isLasthit ? "Particles/HitBall/HitBallEnd" : "Particles/HitBall/HitBallPerfect", mBackEffectRoot, true).transform.parent = mArtRoot.transform;
        }
    }

    protected void PlayPlayerHitBallEffect()
    {
        if (Index <= 2)
        {   
            WJUtils.InstantiatePrefab("Particles/HitBall/HitBall", mEffectRoot, true).transform.parent = mArtRoot.transform;
        }
        else
        {
            // For Index above 2, a hit landing in the perfect window shows HitBallPerfect,
            // otherwise HitBallGreat.
            WJUtils.InstantiatePrefab(mIsPerfectHit ? "Particles/HitBall/HitBallPerfect" : "Particles/HitBall/HitBallGreat", mEffectRoot, true).transform.parent = mArtRoot.transform;
        }
    }

    protected void CheckOpenHitBall()
    {
        // The state change makes this fire once per dog throw, as soon as local z reaches 2 or
        // less.
        if (mCurState == P006Ball.State.DogThrowing && transform.localPosition.z <= 2)
        {
            mHitTipFx.Play(true);

            mIsPerfectHit = false;
            mCurState = P006Ball.State.WaitHitBall;

            // Old timers are cleared first; the perfect window opens 0.3 s after the ball comes
            // near and closes 0.2 s later, so it covers 0.3 to 0.5 s.
            CancelInvoke("OnOpenPerfectHit");
            CancelInvoke("OnClosePerfectHit");
            Invoke("OnOpenPerfectHit", 0.3f);
        }
    }

    protected void OnOpenPerfectHit()
    {
        mIsPerfectHit = true;

        Invoke("OnClosePerfectHit", 0.2f);
    }

    protected void OnClosePerfectHit()
    {
        mIsPerfectHit = false;
    }

    public bool IsSelected
    {
        get { return mIsSelected; }
        // The setter refreshes even when the value is unchanged, restarting the tween.
        set { mIsSelected = value; RefreshSelected(); }
    }

    protected bool mIsSelected;

    protected void RefreshSelected()
    {
        // Killing tweens on the transform first stops Show, Hide or Restart tweens from fighting
        // the new one.
        HOTween.Kill(transform);

        if (mIsSelected)
        {
            mCurState = State.WaitHitBall;

            HOTween.To(transform, 0.3f, "localPosition", mSelectPos, false, EaseType.EaseOutBack, 0f);

            mNoteFx.Play(true);
        }
        else
        {
            mCurState = State.Start;

            HOTween.To(transform, 0.15f, "localPosition", mUnSelectPos, false, EaseType.Linear, 0f);

            mNoteFx.Stop(true);
        }
    }

    protected void ZoomInBall()
    {
        // Killing first makes repeated presses restart the scale tween from the current scale
        // instead of stacking tweens.
        HOTween.Kill(mBall.transform);

        HOTween.To(mBall.transform, 0.15f, "localScale", Vector3.one * 1.1f);
    }

    protected void ZoomOutBall()
    {
        HOTween.Kill(mBall.transform);

        HOTween.To(mBall.transform, 0.15f, "localScale", Vector3.one);
    }

    protected void DestroyBall()
    {
        HOTween.Kill(transform);

        // The ball shrinks over 0.3 s and is destroyed after 1 s; its shadow goes at once.
        HOTween.To(transform, 0.3f, "localScale", Vector3.zero, false, EaseType.EaseInBack, 0f);

        if (mShadow != null)
            GameObject.Destroy(mShadow);
        GameObject.Destroy(gameObject, 1f);
    }

    public void Restart()
    {
        Common.PlaySoundEffect("P006:007");

        CancelInvoke("OnThrowBall");

        // Idle keeps presses ignored while the ball rises; WaitHitBall is set only when the rise
        // completes.
        mCurState = State.Idle;

        mTrailFx.Stop(true);

        mHitTipFx.Stop(true);

        // The ball snaps to a fixed spot, rises 0.8 after a 0.3 s delay over 0.5 s, then bobs 0.06
        // up and back with no end (Loops -1).
        transform.localPosition = new Vector3(0.6f, 0.0f, -1.2f);

        HOTween.Kill(transform);

        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(0.6f, 0.8f, -1.2f));
        parms.Ease(EaseType.EaseOutBack);
        parms.Delay(0.3f);
        parms.OnComplete(delegate()
        {
            parms = new TweenParms();
            // The bob is measured from the position where the rise ended.
            parms.Prop("localPosition", transform.localPosition + Vector3.up * 0.06f);
            parms.Loops(-1, LoopType.YoyoInverse);
            parms.Ease(EaseType.Linear);

            HOTween.To(transform, 0.3f, parms);

            mCurState = State.WaitHitBall;
            mNoteFx.Play(true);
        });

        HOTween.To(transform, 0.5f, parms);
    }

    public void Show(float delay)
    {
        HOTween.Kill(transform);

        HOTween.To(transform, 0.4f, "localPosition", mUnSelectPos, false, EaseType.EaseOutBack, delay);
    }

    public void Hide()
    {
        if (!mIsHide)
        {
            mIsHide = true;

            HOTween.Kill(transform);

            HOTween.To(transform, 0.15f, "localPosition", mHidePos, false, EaseType.Linear, 0f);

            Destroy(gameObject, 0.3f);
            Destroy(mShadow);
        }
    }

    public float PlayerHitBall(ED_Void_Go callback, Vector3 targetPos)
    {
        mTrailFx.Play(true);
        mNoteFx.Stop(true);
        mHitTipFx.Stop(true);

        mCurState = State.PlayerThrowing;

        // Stops the endless bob loop from Restart before launching.
        HOTween.Kill(transform);

        PlayPlayerHitBallEffect();

        Common.PlaySoundEffect("P006:004");
        Common.PlaySoundEffect("P006:005");
        Common.PlaySoundEffect("P006:006");
        Common.PlaySoundEffect("P006:008");

        // Vertical velocity is reduced by the current height: at local y 0.8 it is 5 - 0.8 = 4.2.
        return Launch(callback, targetPos, PlayerHitBallVerticalVelocity - transform.localPosition.y, PlayerHitBallGravity);
    }

    public void DogHitBall(ED_Void_Go callback, Vector3 targetPos, bool isLastHit)
    {
        mCurState = State.DogThrowing;

        PlayDogHitBallEffect(isLastHit);

        Common.PlaySoundEffect("P006:005");
        Common.PlaySoundEffect("P006:006");

        // On the last hit Launch is not called, so the callback never runs; the dog's Restart
        // callback is skipped and the ball is destroyed.
        if (isLastHit)
        {
            Common.PlaySoundEffect("P006:end");

            mTrailFx.Stop(true);

            mCurState = State.Idle;

            DestroyBall();
        }
        else
        {
            Launch(callback, targetPos, DogHitBallVerticalVelocity, DogHitBallGravity);
        }
    }
}
